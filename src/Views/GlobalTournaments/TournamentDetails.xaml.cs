/*
 * Shows one tournament's details with two lists, tables and players, and a tab pair that switches
 * between them. The constructor builds the table row template in code and hooks the navigation
 * bar's back event. Each time the page appears, details are fetched through the view model and the
 * labels, buttons and lists are filled on the main thread. The register and unregister popups call
 * back into a delayed reload. Back, from the bar or the hardware key, pops the page when it tops
 * the modal stack and then unhooks the back handler once.
 */
using TelviVia.NativeControls;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Tournament;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.GlobalTournaments
{
    public partial class TournamentGameDetails : ContentPage, IDisposable
    {
        /// <summary>
        /// Builds the templates and hooks the back event; the overload taking a tournament runs
        /// this first through this().
        /// </summary>
        public TournamentGameDetails()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // Each table row is a grid of ten star columns whose weights sum to 105, over two
            // fixed rows of 30 (60 tall). Columns 0 and 9 (2/105 each) stay empty as side margins.
            // On a 420-wide list, column 1 gets 420 × 25 / 105 = 100 and holds the table art.
            lv_Games.ItemTemplate = new DataTemplate(() =>
            {
                ColumnDefinition cd1 = new ColumnDefinition();
                cd1.Width = new GridLength(2, GridUnitType.Star);

                ColumnDefinition cd2 = new ColumnDefinition();
                cd2.Width = new GridLength(25, GridUnitType.Star);

                ColumnDefinition cd3 = new ColumnDefinition();
                cd3.Width = new GridLength(5, GridUnitType.Star);

                ColumnDefinition cd4 = new ColumnDefinition();
                cd4.Width = new GridLength(8, GridUnitType.Star);

                ColumnDefinition cd5 = new ColumnDefinition();
                cd5.Width = new GridLength(8, GridUnitType.Star);

                ColumnDefinition cd6 = new ColumnDefinition();
                cd6.Width = new GridLength(5, GridUnitType.Star);

                ColumnDefinition cd7 = new ColumnDefinition();
                cd7.Width = new GridLength(25, GridUnitType.Star);

                ColumnDefinition cd8 = new ColumnDefinition();
                cd8.Width = new GridLength(20, GridUnitType.Star);

                ColumnDefinition cd9 = new ColumnDefinition();
                cd9.Width = new GridLength(5, GridUnitType.Star);

                ColumnDefinition cd10 = new ColumnDefinition();
                cd10.Width = new GridLength(2, GridUnitType.Star);

                RowDefinition rd1 = new RowDefinition();
                rd1.Height = new GridLength(30, GridUnitType.Absolute);
                RowDefinition rd2 = new RowDefinition();
                rd2.Height = new GridLength(30, GridUnitType.Absolute);

                Grid grid = new Grid()
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    BackgroundColor = Color.FromHex("#212121"),
                    Margin = new Thickness(0, 4, 0, 4),
                    Padding = new Thickness(0, 0, 0, 0),
                    ColumnDefinitions =
                    {
                        cd1,cd2,cd3,cd4,cd5,cd6,cd7,cd8,cd9,cd10
                    },
                    RowDefinitions =
                    {
                            rd1,
                            rd2
                    },
                };
                Image imgTable = new Image
                {
                    Source = "Tournamenttable",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Spanning both rows centres the image over the whole 60-high row. The seated
                // marker and table id are added after it in the same cell, so they draw on top of
                // it.
                Grid.SetRow(imgTable, 0);
                Grid.SetRowSpan(imgTable, 2);
                Grid.SetColumn(imgTable, 1);
                grid.Children.Add(imgTable);

                Image imgPlayerPresent = new Image
                {
                    Source = "RunningTurney",
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 15,
                    HeightRequest = 15,
                };
                Grid.SetRow(imgPlayerPresent, 0);
                Grid.SetRowSpan(imgPlayerPresent, 2);
                Grid.SetColumn(imgPlayerPresent, 1);
                // Bound to the row item's IsPlayerSeated, so the marker appears only on tables
                // flagged that way.
                imgPlayerPresent.SetBinding(VisualElement.IsVisibleProperty, "IsPlayerSeated");
                grid.Children.Add(imgPlayerPresent);

                Label lblTableID = new Label
                {
                    FontSize = 10,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(3, 0, 0, 5),
                };
                Grid.SetRow(lblTableID, 0);
                Grid.SetRowSpan(lblTableID, 2);
                Grid.SetColumn(lblTableID, 1);
                lblTableID.SetBinding(Label.TextProperty, "TableID");
                grid.Children.Add(lblTableID);

                Image imgProf = new Image
                {
                    Source = "ProfileTourney",
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(imgProf, 0);
                Grid.SetRowSpan(imgProf, 2);
                Grid.SetColumn(imgProf, 2);
                grid.Children.Add(imgProf);

                Label lblCnt = new Label
                {
                    FontSize = 14,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(4, 0, 0, 0),
                };
                // The count label spans columns 3 and 4, 16/105 of the width, beside the profile
                // icon in column 2.
                Grid.SetRow(lblCnt, 0);
                Grid.SetRowSpan(lblCnt, 2);
                Grid.SetColumn(lblCnt, 3);
                Grid.SetColumnSpan(lblCnt, 2);
                lblCnt.SetBinding(Label.TextProperty, "Cnt");
                grid.Children.Add(lblCnt);

                Image imgChip = new Image
                {
                    Source = "chip",
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 2, 0, -2)
                };
                // The chip icon sits in row 0 only. The chips amount takes columns 6–7 of row 0,
                // and the level line takes columns 5–7 of row 1. The opposite 2-unit margins on
                // the two lines pull them toward each other.
                Grid.SetRow(imgChip, 0);
                Grid.SetColumn(imgChip, 5);
                grid.Children.Add(imgChip);

                Label lblChips = new Label
                {
                    FontSize = 14,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(4, 2, 0, -2),
                    LineBreakMode = LineBreakMode.NoWrap,
                };
                Grid.SetRow(lblChips, 0);
                Grid.SetColumn(lblChips, 6);
                Grid.SetColumnSpan(lblChips, 2);
                lblChips.SetBinding(Label.TextProperty, "TTChips");
                grid.Children.Add(lblChips);

                Label lblBlind = new Label
                {
                    FontSize = 14,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Start,
                    Margin = new Thickness(4, -2, 0, 2),
                    LineBreakMode = LineBreakMode.NoWrap,
                };
                Grid.SetRow(lblBlind, 1);
                Grid.SetColumn(lblBlind, 5);
                Grid.SetColumnSpan(lblBlind, 3);
                lblBlind.SetBinding(Label.TextProperty, "CurrentLevel");
                grid.Children.Add(lblBlind);

                Image imgArrow = new Image
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    Source = "IconrightArrow"
                };
                // The arrow is centred in column 8 across both rows, leaving column 9 as the right
                // margin.
                Grid.SetRow(imgArrow, 0);
                Grid.SetRowSpan(imgArrow, 2);
                Grid.SetColumn(imgArrow, 8);
                grid.Children.Add(imgArrow);

                // Each list item gets its own grid, wrapped as the view of a RippleViewCell.
                var cell = new RippleViewCell();
                cell.View = grid;

                return cell;
            });
            // Subscribed once per page instance; Dispose removes this handler.
            NavigationBar.OnBackTapped += BackButtonClickedAsync;
            lv_Players.ItemTemplate = CreatePlayerTemplate();
        }

        #region Tournament
        /// <summary>
        /// One view model per page, reused on every load.
        /// </summary>
        TournamentViewModel vm = new TournamentViewModel();
        /// <summary>
        /// Stays 0 when only the parameterless constructor runs.
        /// </summary>
        long TourID;
        bool IsFromHome;
        string TourPassword;
        /// <summary>
        /// Makes Dispose act only on its first call.
        /// </summary>
        bool disposed;

        /// <summary>
        /// The details of one tournament: the home tab's upcoming list and the tournament lobby
        /// open it with the row's TourID and Password.
        /// </summary>
        public TournamentGameDetails(object TourID, bool IsFromHome, string Password) : this()
        {
            // Convert.ToInt64 accepts a numeric value or a numeric string, turns null into 0 and
            // throws on a value it cannot convert.
            this.TourID = Convert.ToInt64(TourID);
            this.IsFromHome = IsFromHome;
            this.TourPassword = Password;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Details are reloaded on every appearance, not only on the first.
            LoadTournamentDetails();
        }

        /// <summary>
        /// Loads the tournament, its tables and players, and the player's registration, and shows
        /// the register, unregister and bounty buttons that apply.
        /// </summary>
        public async void LoadTournamentDetails()
        {
            // This method is async void, so nothing awaits it. This try catches failures of the
            // fetch itself.
            try
            {
                Models.TournamentInfo details = await vm.GetTournamentDetails(TourID);
                // The lambda runs later on the main thread, outside the outer try, so it needs its
                // own catch.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // With no details, every label, button and list keeps what it showed
                        // before.
                        if (details == null)
                            return;
                        NavigationBar.Title = details.TournamentName;
                        lblTourName.Text = details.TournamentName;
                        lblStatus.Text = "Status : " + details.Status;
                        lblStart.Text = "Start : " + details.StartAndTime;
                        lblBuyIn.Text = "Buy In : " + details.BuyIn;
                        lblPlayers.Text = "Players : " + details.Players + "/" + details.MaxPlayers;
                        lblPrizePool.Text = "Prize Pool : " + details.PrizePool;
                        lblRegistered.Text = details.IsRegistered ? "You are registered" : "You are not registered";
                        // The two conditions are independent. A registered player during "Late
                        // Registration" sees both Register and Unregister. During "Running" or
                        // "Finished", Unregister is hidden even when registered.
                        BtnRegister.IsVisible = details.Status == "Registering" || details.Status == "Late Registration";
                        BtnUnregister.IsVisible = details.IsRegistered && details.Status != "Running" && details.Status != "Finished";
                        BtnBountyInfo.IsVisible = details.IsBounty;
                        // Tables and players are bound together, so switching tabs needs no
                        // further fetch.
                        lv_Games.ItemsSource = details.Tables;
                        lv_Players.ItemsSource = details.PlayersList;
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error TournamentGameDetails-LoadTournamentDetails " + ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-LoadTournamentDetails " + ex.Message);
            }
        }

        /// <summary>
        /// The registration popups send their command on the lobby socket and close; the details
        /// are loaded again once the server has had the time to take it.
        /// </summary>
        void OnRegistrationChanged()
        {
            // The callback returns false, so it fires once, 500 ms after the popup reports back.
            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
            {
                LoadTournamentDetails();
                return false;
            });
        }

        /// <summary>
        /// The two tab handlers keep exactly one of the two lists visible.
        /// </summary>
        void OnTablesTabClick(object sender, EventArgs e)
        {
            lv_Games.IsVisible = true;
            lv_Players.IsVisible = false;
        }

        void OnPlayersTabClick(object sender, EventArgs e)
        {
            lv_Games.IsVisible = false;
            lv_Players.IsVisible = true;
        }

        async void OnRegisterClick(object sender, EventArgs e)
        {
            try
            {
                // Nothing opens until details exist, and at most one registration popup can be on
                // the stack, so repeated taps add no duplicates.
                if (vm.Details == null || PopupNavigation.Instance.PopupStack.Any(p => p is TournamentRegistration))
                    return;
                TournamentRegistration popup = new TournamentRegistration();
                popup.tournamentInfo = vm.Details;
                // The callback only schedules a reload through OnRegistrationChanged.
                popup.TournyRegisterCommand += OnRegistrationChanged;
                popup.IsPageOpen = true;
                await PopupNavigation.Instance.PushAsync(popup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnRegisterClick " + ex.Message);
            }
        }

        async void OnUnregisterClick(object sender, EventArgs e)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Any(p => p is UnregisterTournament))
                    return;
                // This popup needs only the tournament id, so unlike registration it does not wait
                // for vm.Details.
                UnregisterTournament popup = new UnregisterTournament(TourID);
                popup.TournyRegisterCommand += OnRegistrationChanged;
                popup.IsPageOpen = true;
                await PopupNavigation.Instance.PushAsync(popup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnUnregisterClick " + ex.Message);
            }
        }

        async void OnBountyInfoClick(object sender, EventArgs e)
        {
            try
            {
                // Needs loaded details for the bounty id and, like the other popups, opens at most
                // one instance.
                if (vm.Details != null && !PopupNavigation.Instance.PopupStack.Any(p => p is BountyTournamentInfo))
                    await PopupNavigation.Instance.PushAsync(new BountyTournamentInfo(vm.Details.BountyID));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-OnBountyInfoClick " + ex.Message);
            }
        }

        async void BackButtonClickedAsync(object sender, EventArgs e)
        {
            try
            {
                // The page is popped only when it is the top modal page. Otherwise no navigation
                // happens, but Dispose still runs and the back handler is unhooked.
                if (Navigation.ModalStack.Count > 0 && Navigation.ModalStack.Last() == this)
                    await Navigation.PopModalAsync();
                Dispose();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentGameDetails-BackButtonClickedAsync " + ex.Message);
            }
        }

        /// <summary>
        /// Returning true stops the platform's default back handling. The shared back logic then
        /// runs without being awaited.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            BackButtonClickedAsync(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Releases nothing beyond the back subscription. A second call returns at the guard, so
        /// unsubscribing happens once.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            NavigationBar.OnBackTapped -= BackButtonClickedAsync;
        }
        #endregion
    }
}
