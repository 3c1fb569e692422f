/*
 * Builds and runs the home lobby screen in code. InitializeComponent creates the header stats, an
 * advert WebView, a collapsible tournament list and two menu overlays, and binds them to a
 * GameLobbyViewModel and to the shared App.objMainUserViewModel. The constructor subscribes to two
 * MessagingCenter messages. After login, one fills the header, loads reward details and shows
 * notifications for non-play-money users; the other toggles the menu. Each time the page appears
 * it reloads upcoming tournaments and closes the menu. The tap handlers share the IsClicked flag,
 * so a tap that arrives while a push is still awaited is ignored.
 */
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.Cashier;
using TelviVia.Views.GlobalTournaments;
using TelviVia.Views.Profile;
using TelviVia.ViewModels;
using TelviVia.ViewModels.Lobby;
using TelviVia.Views.CommanPages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;

namespace TelviVia.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// The page's binding context and data source. GetAllTournaments and GetRewardDetails are
        /// fetched through it, and its UpdateTournamentLobby event triggers a tournament reload.
        /// </summary>
        GameLobbyViewModel vm = new GameLobbyViewModel();

        /// <summary>
        /// Holds the last result of GetAllTournaments; its MTTGameTables collection becomes the
        /// list's ItemsSource.
        /// </summary>
        MTTTables MTTListObj;
        /// <summary>
        /// Shared by the cashier, bell, gift and list-row handlers: each sets it before its awaited
        /// push and clears it afterwards, so only one of these actions runs at a time.
        /// </summary>
        bool IsClicked;
        Animation RequestAnimation = new Animation();
        /// <summary>
        /// Default gift target until GetRewardsDetails replaces it with the server's PageLink;
        /// OnGiftTap always passes whatever value is current.
        /// </summary>
        string RewardsURL = ModCommon.BaseURL + "/app/rewards.asp";
        string RewardsTitle = "Rewards";
        /// <summary>
        /// Stays 0 until GetRewardsDetails parses the server version; OnGiftTap copies it into
        /// SettingsImplementationChanges.GiftVersionCode.
        /// </summary>
        int RewardsVersion;

        RewardDetails ObjRewardsData;

        public HomeLobby()
        {
            // The list and loader bindings that name only a path ("Items", "IsRefreshing",
            // "RefreshCommand", "IsBusy") resolve against vm through this context.
            BindingContext = vm;
            InitializeComponent();
            vm.UpdateTournamentLobby += () =>
            {
                GetUpcomingTournaments();
            };
            // Runs every time "LoadValuesAfterLogin" is sent with Application.Current as sender.
            // Exceptions are logged, so a failure partway leaves later steps undone.
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "LoadValuesAfterLogin", (App sender) => {
                try
                {
                    SetLeaderBoardPage();

                    // Rewards, the notification popup and the bell icon apply only to
                    // non-play-money users; for play-money users the bell keeps the hidden state
                    // it gets in InitializeComponent.
                    if (!ModCommon.IsPlayMoneyUser)
                    {
                        GetRewardsDetails();

                        ShowNotifications();

                        IconNotification.IsVisible = true;
                    }

                    // Admin messages are wired only when the shared user view model exists; they
                    // are shown as toasts through DisplayAdminMSG.
                    if (App.objMainUserViewModel != null)
                    {
                        App.objMainUserViewModel.DisplayAdminMessages += (obj) =>
                        {
                            DisplayAdminMSG(obj);
                        };
                    }
                }
                catch (Exception ex) { ModCommon.TraceLog("Error HomePage MessagingCenter LoadValuesAfterLogin " + ex.Message.ToString()); }
            });

            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "SetMenuOptionTabActive", (App sender) => {
                Menuoption();
            });

        }

        /// <summary>
        /// Pushes the NotificationBaners popup with animation on the main thread; a failure is
        /// logged, not rethrown.
        /// </summary>
        private void ShowNotifications()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NotificationBaners(), true);
                }
                catch (Exception ex) { ModCommon.TraceLog("Error HomePage-ShowNotifications " + ex.Message.ToString()); }
            });
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Clears a no-data image left from an earlier visit; GetUpcomingTournaments shows
                // it again if no tournaments come back.
                if (ImgNoDataFound.IsVisible)
                {
                    ImgNoDataFound.IsVisible = false;
                }

                GetUpcomingTournaments();

                // Passing false hides the active menu and the FrameTourn overlay, so the page
                // always appears with the menu closed.
                MenuOption_OnMenuClicked
                    (false);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomePage-OnAppearing " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Writes header values from App.objMainUserViewModel straight into the labels; the numeric
        /// counts pass through ModCommon.GetCommaSeparatedValue before display.
        /// </summary>
        public async void SetLeaderBoardPage()
        {
            this.lblVIPLevel.Text = App.objMainUserViewModel.MTTRank;

            // The screen name replaces the username text only for users who are neither play-money
            // nor promo; other users keep the value from the binding.
            if (!App.objMainUserViewModel.IsPlayMoneyUser && App.objMainUserViewModel.IsPromoUser == false)
            {
                this.lblUsername.Text = App.objMainUserViewModel.ScreenName;
            }
            lblVIPPoints.Text = ModCommon.GetCommaSeparatedValue(App.objMainUserViewModel.TotalPoints.ToString());

            lblPlayerCount.Text = ModCommon.GetCommaSeparatedValue(Convert.ToString(App.objMainUserViewModel.NOPlayers.ToString()));
            lblTableCount.Text = ModCommon.GetCommaSeparatedValue(Convert.ToString(App.objMainUserViewModel.NOTables.ToString()));
            lblJackpot.Text = ModCommon.GetCommaSeparatedValue(Convert.ToString(App.objMainUserViewModel.PrizePool.ToString()));

            try
            {
                Encryption encrypt = new Encryption();
                string inputData = "name=" + App.objMainUserViewModel.UserEmail + "&id=" + Convert.ToString(App.objMainUserViewModel.SkinID);
                encrypt.Encrypt(inputData);
                // Play-money users get the iOS banner page and all others the Android one.
                if (ModCommon.IsPlayMoneyUser)
                {
                    CV_AdvertiseBanner.Source = ModCommon.BaseURL +"/APP/mobile/topbanner-ios.asp";
                }
                else
                {
                    CV_AdvertiseBanner.Source = ModCommon.BaseURL + "/APP/mobile/topbanner-android.asp";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage SetLeaderBoardPage " + ex.Message);
            }
        }

        async void OnOpenCashierTapped(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;

                    // Pushes a deposit-mode cashier only when a CashierHomePage is not already the
                    // top modal page, so repeated taps cannot stack cashiers.
                    if(!(Navigation.ModalStack.Count == 0) && Navigation.ModalStack.Last().GetType() == typeof(CashierHomePage))
                    {

                    }else
                    {
                        await Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                    }
                   
                    IsClicked = false;
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomePage OnOpenCashierTapped " + ex.Message.ToString()); }
        }

        async void OnBellTap(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new NotificationBaners(), true);

                    IsClicked = false;
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message.ToString()); }
        }

        async void OnGiftTap(object sender, EventArgs args)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;
                    // Opens the gift popup with the title and URL current at tap time, which are
                    // the defaults if GetRewardsDetails has not finished.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new GiftPopup(RewardsTitle, RewardsURL), true);

                    IsClicked = false;

                    // The version is recorded only after the popup push has returned.
                    SettingsImplementationChanges.GiftVersionCode = RewardsVersion;
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Tapping the background only closes the menu and never opens it. Play-money users use
        /// IPhoneMenuOption; all others use MenuOption. The dimming FrameTourn overlay always
        /// changes together with the menu.
        /// </summary>
        void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible == true)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible == true)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomePage OnImageBGTap " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Toggles the menu for the current user type. Each branch sets the menu and FrameTourn to
        /// the same value, so the two stay in step.
        /// </summary>
        public void Menuoption()
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible == true)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible == true)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;

                    }
                    else
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomePage Menuoption " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Reloads tournaments into a list fixed at 170 units high. Each Animate call runs once,
        /// for 1 ms, to set visibility. A non-null table collection shows the list. A null result
        /// or a null collection clears ItemsSource, hides the list and shows the no-data image. An
        /// empty but non-null collection takes the first branch, so the list shows with no rows.
        /// </summary>
        private async void GetUpcomingTournaments()
        {
            try
            {
                this.Tournaments_List.HeightRequest = 170;

                //Hide NoData Found Image
                ImgNoDataFound.Animate("HIDEIMAGENODATAFOUND", new Animation(v => ImgNoDataFound.IsVisible = false, 0, 1), 1, 1, Easing.Linear);

                MTTListObj = await vm.GetAllTournaments();
                if (MTTListObj != null)
                {
                    if (MTTListObj.MTTGameTables != null)
                    {
                        Tournaments_List.ItemsSource = MTTListObj.MTTGameTables;

                        //Show Tournaments List
                        Tournaments_List.Animate("SHOWTOURNEYLIST", new Animation(v => Tournaments_List.IsVisible = true, 0, 1), 1, 1, Easing.Linear);
                    }
                    else
                    {
                        Tournaments_List.ItemsSource = null;

                        //Hide Tournaments List
                        Tournaments_List.Animate("HIDETOURNEYLIST", new Animation(v => Tournaments_List.IsVisible = false, 0, 1), 1, 1, Easing.Linear);

                        //Show NoData Found Image
                        ImgNoDataFound.Animate("SHOWIMAGENODATAFOUND", new Animation(v => ImgNoDataFound.IsVisible = true, 0, 1), 1, 1, Easing.Linear);
                    }
                }
                else
                {
                    Tournaments_List.ItemsSource = null;

                    //Hide Tournaments List
                    Tournaments_List.Animate("HIDETOURNEYLIST", new Animation(v => Tournaments_List.IsVisible = false, 0, 1), 1, 1, Easing.Linear);

                    //Show NoData Found Image
                    ImgNoDataFound.Animate("SHOWIMAGENODATAFOUND", new Animation(v => ImgNoDataFound.IsVisible = true, 0, 1), 1, 1, Easing.Linear);
                }

            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomePage-GetUpcomingTournaments " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Opens the tapped row only when TournamentGameDetails is not already the top modal page.
        /// In both branches the selection is cleared, so the same row can be tapped again.
        /// </summary>
        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;

                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(TournamentGameDetails))
                    {
                        MTTTables.MTTGameTable item = (MTTTables.MTTGameTable)e.Item;
                        // OpenTourneyLobby only posts the push to the main thread and returns, so
                        // IsClicked is cleared before the details page is actually shown.
                        await Task.Run(() => OpenTourneyLobby(item));
                        IsClicked = false;
                        ((ListView)sender).SelectedItem = null;
                    }
                    else
                    {
                        IsClicked = false;
                        ((ListView)sender).SelectedItem = null;
                    }
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomeLobby Handle_ItemTapped " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Reads TourID and Password through dynamic, so any item exposing those members works. The
        /// modal-stack check is repeated on the main thread just before the push.
        /// </summary>
        public async System.Threading.Tasks.Task OpenTourneyLobby(object TournamentData)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(TournamentGameDetails))
                        {
                            await Navigation.PushModalAsync(new TournamentGameDetails(((dynamic)TournamentData).TourID, true, ((dynamic)TournamentData).Password));
                        }
                    }
                    catch (Exception ex) { ModCommon.TraceLog("Error HomeLobby-OpenTourneyLobby[INNER] " + ex.Message.ToString()); }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby OpenTourneyLobby" + ex.Message.ToString() + ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// In mainGrid2, row 1 holds the tab header and row 2 the list. This handler fixes row 2 at
        /// 34 units, sets rows 4 and 6 to Auto, shows the list, brings the highlighted tab image to
        /// the front and switches the icon to minus.
        /// </summary>
        void tournament_Expand(object sender, EventArgs e)
        {
            try
            {
                this.mainGrid2.RowDefinitions[4].Height = new GridLength(1, GridUnitType.Auto);
                this.mainGrid2.RowDefinitions[2].Height = new GridLength(34, GridUnitType.Absolute);
                this.mainGrid2.RowDefinitions[6].Height = new GridLength(1, GridUnitType.Auto);
                this.Tournaments_List.IsVisible = true;
                this.TourImg1.Opacity = 1;
                this.TourImg.Opacity = 0;
                this.img_tourry_expand_collaps.Source = "icon_minus";

            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomeLobby-tournament_Expand " + ex.Message.ToString()); }
        }
        /// <summary>
        /// The inverse of tournament_Expand: row 2 becomes Auto, row 4 is fixed at 34, the list
        /// hides, the plain tab image shows and the icon switches to plus.
        /// </summary>
        void Promo_Expand(object sender, EventArgs e)
        {
            try
            {
                this.mainGrid2.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Auto);
                this.mainGrid2.RowDefinitions[4].Height = new GridLength(34, GridUnitType.Absolute);
                this.mainGrid2.RowDefinitions[6].Height = new GridLength(1, GridUnitType.Auto);
                this.Tournaments_List.IsVisible = false;
                this.TourImg1.Opacity = 0;
                this.TourImg.Opacity = 1;
                this.img_tourry_expand_collaps.Source = "icon_plus";
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomeLobby-Promo_Expand " + ex.Message.ToString()); }
        }
        /// <summary>
        /// Same as Promo_Expand except that row 6, not row 4, gets the fixed 34-unit height.
        /// </summary>
        void VIP_Expand(object sender, EventArgs e)
        {
            try
            {
                this.mainGrid2.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Auto);
                this.mainGrid2.RowDefinitions[6].Height = new GridLength(34, GridUnitType.Absolute);
                this.mainGrid2.RowDefinitions[4].Height = new GridLength(1, GridUnitType.Auto);
                this.Tournaments_List.IsVisible = false;
                this.TourImg1.Opacity = 0;
                this.TourImg.Opacity = 1;
                this.img_tourry_expand_collaps.Source = "icon_plus";
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomeLobby-VIP_Expand " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Shows the admin text as a short toast on the main thread, logging any failure.
        /// </summary>
        private void DisplayAdminMSG(string obj)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    CustomToast.ShortMessage(obj);
                }
                catch (Exception ex) { ModCommon.TraceLog("Error HomeLobby DisplayAdminMSG" + ex.Message.ToString() + ex.StackTrace.ToString()); }
            });
        }

        /// <summary>
        /// Sets menu visibility explicitly rather than toggling. Both menu controls raise
        /// OnMenuClicked into it, and OnAppearing calls it with false.
        /// </summary>
        void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick)
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (IsClick)
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomeLobby-MenuOption_OnMenuClicked " + ex.Message.ToString()); }
        }

        /// <summary>
        /// Keeps the defaults when the server returns null. Version goes through Convert.ToInt32,
        /// so "3" gives 3. A non-numeric value throws, the error is logged, and Title and PageLink,
        /// which were already assigned, are kept.
        /// </summary>
        public async void GetRewardsDetails()
        {
            try
            {
                ObjRewardsData = await vm.GetRewardDetails();

                if (ObjRewardsData != null)
                {
                    RewardsTitle = ObjRewardsData.Title;
                    RewardsURL = ObjRewardsData.PageLink;
                    RewardsVersion = Convert.ToInt32(ObjRewardsData.Version);
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomeLobby-GetRewardsDetails " + ex.Message.ToString()); }
        }

        public void PlayNewGiftAnimation()
        {

        }

        internal Animation GiftAnimation()
        {
            return new Animation();
        }

        /// <summary>
        /// Sets isBackBtnVisible before pushing ProfilePage. The push is not awaited, so only a
        /// failure raised synchronously reaches the catch.
        /// </summary>
        void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                App.objMainUserViewModel.isBackBtnVisible = true;
                this.Navigation.PushModalAsync(new ProfilePage());
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomeLobby-OnNickname_Tapped " + ex.Message.ToString());  }

        }

        #region Memory_Management

        ~HomeLobby()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true /*disposing*/);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The handle wraps IntPtr.Zero without owning it; its Dispose runs only on the disposing path.
        /// </summary>
        private readonly SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        private bool disposed;

        /// <summary>
        /// The disposed flag makes repeated calls return at once; only the disposing path releases
        /// the handle.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }

        #endregion

        #region Layout Controls

        /// <summary>
        /// Assigned in InitializeComponent, which must run before any handler or SetLeaderBoardPage
        /// touches them.
        /// </summary>
        Label lblVIPPoints;
        Label lblVIPLevel;
        Label lblJackpot;
        Label lblPlayerCount;
        Label lblTableCount;
        Label lblUsername;
        Image IconShowCashier;
        Image IconNotification;
        Image IconGift;
        /// <summary>
        /// Disabled so it takes no input; its source page is set in SetLeaderBoardPage.
        /// </summary>
        WebView CV_AdvertiseBanner;
        /// <summary>
        /// Has seven rows: 0 zero height, 1 tab header (6*), 2 list or no-data image (34*), 3 (6*),
        /// 4 (1), 5 (6*) and 6 (1). The expand handlers overwrite rows 2, 4 and 6 by index, so
        /// adding or reordering rows changes what they resize.
        /// </summary>
        Grid mainGrid2;
        Image ImgNoDataFound;
        Image TourImg;
        Image TourImg1;
        Label lblTournaments;
        Image img_tourry_expand_collaps;
        AbsoluteLayout PageLoderParent;
        ActivityIndicator ActPageLoder;
        ListView Tournaments_List;
        /// <summary>
        /// A semi-transparent overlay spanning all three main rows, shown only while a menu is
        /// open.
        /// </summary>
        BoxView FrameTourn;
        TelviVia.Views.Menu.MenuOption MenuOption;
        TelviVia.Views.IPhone.IPhoneMenuOption IPhoneMenuOption;
        /// <summary>
        /// Both its running state and its visibility follow vm.IsBusy.
        /// </summary>
        ActivityIndicator LoginPageLoder;
        #endregion

        #region Layout

        /// <summary>
        /// Builds the whole page in code. The converters are registered under the keys that
        /// TourneyRowTemplate looks up. The main grid splits its height 14:15:71 between the
        /// header, the advert banner and the tournament section. The header uses ten star columns
        /// summing to 100 and six star rows, with each background image spanning the column next to
        /// its label. Child order sets z-order: the overlay, the menus and the loader are added
        /// last so they cover the content. Header labels bind to App.objMainUserViewModel directly,
        /// while the list and loader bind through the page's BindingContext.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("TourneyNameColor", new GameLobbyColorConverter());
            Resources.Add("AssignStarImage", new VIPStarImgConverter());
            Resources.Add("UTCTimeConverter", new UTCDateTimeToDeviceDateTimeConverterClubMTT());
            Resources.Add("InverseBoolConverter", new TournamentsStatusConverterTournament());

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ControlTemplate = (ControlTemplate)Application.Current.Resources["NavigationBarTemplate"];

            RelativeLayout rootLayout = new RelativeLayout();
            CompressedLayout.SetIsHeadless(rootLayout, true);

            //Main grid
            Grid mainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));

            TapGestureRecognizer bgTap = new TapGestureRecognizer();
            bgTap.Tapped += OnImageBGTap;
            mainGrid.GestureRecognizers.Add(bgTap);

            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(14, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(71, GridUnitType.Star) });

            //Background image
            Image lobbyBG = new Image { Aspect = Aspect.Fill };
            lobbyBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.HomeLobbyBG));
            Grid.SetRow(lobbyBG, 0);
            Grid.SetRowSpan(lobbyBG, 3);
            Grid.SetColumn(lobbyBG, 0);
            Grid.SetColumnSpan(lobbyBG, 2);
            RelativeLayout.SetWidthConstraint(lobbyBG, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(lobbyBG, Constraint.RelativeToParent(parent => parent.Height));
            mainGrid.Children.Add(lobbyBG);

            //Header grid
            Grid headerGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            Grid.SetRow(headerGrid, 0);
            Grid.SetColumn(headerGrid, 0);
            Grid.SetColumnSpan(headerGrid, 2);
            foreach (int width in new[] { 1, 5, 20, 5, 5, 20, 5, 19, 19, 1 })
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            foreach (int height in new[] { 4, 15, 6, 12, 12, 6 })
                headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Star) });

            Image starBoxBG = new Image
            {
                Source = "HomeLobbyStarBoxBG.png",
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(starBoxBG, 3);
            Grid.SetRowSpan(starBoxBG, 2);
            Grid.SetColumn(starBoxBG, 1);
            Grid.SetColumnSpan(starBoxBG, 2);
            headerGrid.Children.Add(starBoxBG);

            lblVIPPoints = new Label
            {
                FontSize = 13,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            lblVIPPoints.SetBinding(Label.TextProperty, new Binding("VIPChips", stringFormat: " {0:F0}", source: App.objMainUserViewModel));
            Grid.SetRow(lblVIPPoints, 3);
            Grid.SetRowSpan(lblVIPPoints, 2);
            Grid.SetColumn(lblVIPPoints, 2);
            headerGrid.Children.Add(lblVIPPoints);

            lblVIPLevel = new Label
            {
                FontSize = 10,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TranslationX = 3,
                TranslationY = -2,
                FontAttributes = FontAttributes.Bold
            };
            lblVIPLevel.SetBinding(Label.TextProperty, new Binding("VIPLevel", source: App.objMainUserViewModel));
            Grid.SetRow(lblVIPLevel, 3);
            Grid.SetRowSpan(lblVIPLevel, 2);
            Grid.SetColumn(lblVIPLevel, 1);
            headerGrid.Children.Add(lblVIPLevel);

            Image jackpotBG = new Image
            {
                Source = "jackpotBG.png",
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(jackpotBG, 3);
            Grid.SetRowSpan(jackpotBG, 2);
            Grid.SetColumn(jackpotBG, 4);
            Grid.SetColumnSpan(jackpotBG, 2);
            headerGrid.Children.Add(jackpotBG);

            lblJackpot = new Label
            {
                FontSize = 13,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.NoWrap
            };
            lblJackpot.SetBinding(Label.TextProperty, new Binding("BadBeatJackPot", stringFormat: " {0:F2}", source: App.objMainUserViewModel));
            Grid.SetRow(lblJackpot, 3);
            Grid.SetRowSpan(lblJackpot, 2);
            Grid.SetColumn(lblJackpot, 5);
            headerGrid.Children.Add(lblJackpot);

            Image onlineStatusBG = new Image
            {
                Source = "OnlineStatusBG.png",
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(onlineStatusBG, 3);
            Grid.SetRowSpan(onlineStatusBG, 2);
            Grid.SetColumn(onlineStatusBG, 7);
            Grid.SetColumnSpan(onlineStatusBG, 2);
            headerGrid.Children.Add(onlineStatusBG);

            lblPlayerCount = new Label
            {
                FontSize = 13,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            lblPlayerCount.SetBinding(Label.TextProperty, new Binding("PlayerCount", stringFormat: " {0}", source: App.objMainUserViewModel));
            Grid.SetRow(lblPlayerCount, 3);
            Grid.SetRowSpan(lblPlayerCount, 2);
            Grid.SetColumn(lblPlayerCount, 7);
            headerGrid.Children.Add(lblPlayerCount);

            lblTableCount = new Label
            {
                FontSize = 13,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            lblTableCount.SetBinding(Label.TextProperty, new Binding("TableCount", stringFormat: " {0}", source: App.objMainUserViewModel));
            Grid.SetRow(lblTableCount, 3);
            Grid.SetRowSpan(lblTableCount, 2);
            Grid.SetColumn(lblTableCount, 8);
            headerGrid.Children.Add(lblTableCount);

            lblUsername = new Label
            {
                FontSize = 16,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 2)
            };
            lblUsername.SetBinding(Label.TextProperty, new Binding("UserEmail", stringFormat: " {0}", source: App.objMainUserViewModel));
            Grid.SetRow(lblUsername, 1);
            Grid.SetRowSpan(lblUsername, 2);
            Grid.SetColumn(lblUsername, 1);
            Grid.SetColumnSpan(lblUsername, 8);
            TapGestureRecognizer nicknameTap = new TapGestureRecognizer();
            nicknameTap.Tapped += OnNickname_Tapped;
            lblUsername.GestureRecognizers.Add(nicknameTap);
            headerGrid.Children.Add(lblUsername);

            IconShowCashier = new Image
            {
                Source = "Icon_bank",
                IsVisible = false,
                WidthRequest = 25,
                HeightRequest = 25,
                Margin = new Thickness(12, 1, -12, -1),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(IconShowCashier, 1);
            Grid.SetRowSpan(IconShowCashier, 2);
            Grid.SetColumn(IconShowCashier, 7);
            TapGestureRecognizer cashierTap = new TapGestureRecognizer();
            cashierTap.Tapped += OnOpenCashierTapped;
            IconShowCashier.GestureRecognizers.Add(cashierTap);
            headerGrid.Children.Add(IconShowCashier);

            IconNotification = new Image
            {
                Source = "icon_bell",
                IsVisible = false,
                WidthRequest = 25,
                HeightRequest = 25,
                Margin = new Thickness(-2, 1, 2, -1),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(IconNotification, 1);
            Grid.SetRowSpan(IconNotification, 2);
            Grid.SetColumn(IconNotification, 8);
            TapGestureRecognizer bellTap = new TapGestureRecognizer();
            bellTap.Tapped += OnBellTap;
            IconNotification.GestureRecognizers.Add(bellTap);
            headerGrid.Children.Add(IconNotification);

            // The rewards gift (GetRewards) under the bell.
            IconGift = new Image
            {
                Source = "icon_gift",
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(IconGift, 3);
            Grid.SetRowSpan(IconGift, 2);
            Grid.SetColumn(IconGift, 8);
            TapGestureRecognizer giftTap = new TapGestureRecognizer();
            giftTap.Tapped += OnGiftTap;
            IconGift.GestureRecognizers.Add(giftTap);
            headerGrid.Children.Add(IconGift);

            mainGrid.Children.Add(headerGrid);

            //Advertise banner
            CV_AdvertiseBanner = new WebView
            {
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(CV_AdvertiseBanner, 1);
            Grid.SetColumn(CV_AdvertiseBanner, 0);
            Grid.SetColumnSpan(CV_AdvertiseBanner, 2);
            mainGrid.Children.Add(CV_AdvertiseBanner);

            //Tournament grid
            mainGrid2 = new Grid
            {
                RowSpacing = 2,
                ColumnSpacing = 0,
                Margin = new Thickness(0, -2, 0, 0)
            };
            Grid.SetRow(mainGrid2, 2);
            Grid.SetColumn(mainGrid2, 0);
            Grid.SetColumnSpan(mainGrid2, 2);
            mainGrid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            mainGrid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            mainGrid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(34, GridUnitType.Star) });
            mainGrid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            mainGrid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            mainGrid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            mainGrid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            ImgNoDataFound = new Image
            {
                Source = "Tournament_Coming_Soon",
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 336,
                HeightRequest = 110
            };
            Grid.SetRow(ImgNoDataFound, 2);
            mainGrid2.Children.Add(ImgNoDataFound);

            TourImg = new Image
            {
                Aspect = Aspect.Fill,
                Opacity = 0,
                Source = "HomeTabs",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(TourImg, 1);
            TapGestureRecognizer tourImgTap = new TapGestureRecognizer();
            tourImgTap.Tapped += tournament_Expand;
            TourImg.GestureRecognizers.Add(tourImgTap);
            mainGrid2.Children.Add(TourImg);

            TourImg1 = new Image
            {
                Aspect = Aspect.Fill,
                Opacity = 1,
                Source = "HomeTabsOver",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(TourImg1, 1);
            TapGestureRecognizer tourImg1Tap = new TapGestureRecognizer();
            tourImg1Tap.Tapped += tournament_Expand;
            TourImg1.GestureRecognizers.Add(tourImg1Tap);
            mainGrid2.Children.Add(TourImg1);

            lblTournaments = new Label
            {
                Text = (string)new TelviVia.LanguageHelpers.TranslateExtension { Text = "lblHomeLobbyTourney" }.ProvideValue(null),
                FontSize = 20,
                TextColor = Color.FromHex("#E4E4E4"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 2)
            };
            Grid.SetRow(lblTournaments, 1);
            TapGestureRecognizer tournamentsTap = new TapGestureRecognizer();
            tournamentsTap.Tapped += tournament_Expand;
            lblTournaments.GestureRecognizers.Add(tournamentsTap);
            mainGrid2.Children.Add(lblTournaments);

            Image tournamentIcon = new Image
            {
                Source = "icon_tournaments",
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(7, 0, -7, 0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(tournamentIcon, 1);
            TapGestureRecognizer tournamentIconTap = new TapGestureRecognizer();
            tournamentIconTap.Tapped += tournament_Expand;
            tournamentIcon.GestureRecognizers.Add(tournamentIconTap);
            mainGrid2.Children.Add(tournamentIcon);

            img_tourry_expand_collaps = new Image
            {
                Source = "icon_minus",
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(-7, 0, 7, 0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(img_tourry_expand_collaps, 1);
            TapGestureRecognizer expandTap = new TapGestureRecognizer();
            expandTap.Tapped += tournament_Expand;
            img_tourry_expand_collaps.GestureRecognizers.Add(expandTap);
            mainGrid2.Children.Add(img_tourry_expand_collaps);

            PageLoderParent = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            ActPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White
            };
            AbsoluteLayout.SetLayoutBounds(ActPageLoder, new Xamarin.Forms.Rectangle(0.5, 0.5, 0.25, 0.25));
            AbsoluteLayout.SetLayoutFlags(ActPageLoder, AbsoluteLayoutFlags.All);
            PageLoderParent.Children.Add(ActPageLoder);
            mainGrid2.Children.Add(PageLoderParent);

            Tournaments_List = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                IsPullToRefreshEnabled = true,
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = Color.Transparent,
                HasUnevenRows = true,
                Margin = new Thickness(0, -5, 0, 0)
            };
            Grid.SetRow(Tournaments_List, 2);
            Tournaments_List.SetBinding(ListView.ItemsSourceProperty, "Items");
            Tournaments_List.ItemTemplate = new DataTemplate(new TourneyRowTemplate().LoadDataTemplate);
            Tournaments_List.ItemTapped += Handle_ItemTapped;
            Tournaments_List.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            Tournaments_List.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            mainGrid2.Children.Add(Tournaments_List);

            mainGrid.Children.Add(mainGrid2);

            //Overlay
            FrameTourn = new BoxView
            {
                IsVisible = false,
                BackgroundColor = Color.FromHex("#99070810")
            };
            Grid.SetRow(FrameTourn, 0);
            Grid.SetColumn(FrameTourn, 0);
            Grid.SetColumnSpan(FrameTourn, 2);
            Grid.SetRowSpan(FrameTourn, 3);
            mainGrid.Children.Add(FrameTourn);

            //Menus
            MenuOption = new TelviVia.Views.Menu.MenuOption
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 50),
                IsVisible = false
            };
            Grid.SetRow(MenuOption, 0);
            Grid.SetRowSpan(MenuOption, 3);
            Grid.SetColumn(MenuOption, 0);
            MenuOption.OnMenuClicked += MenuOption_OnMenuClicked;
            mainGrid.Children.Add(MenuOption);

            IPhoneMenuOption = new TelviVia.Views.IPhone.IPhoneMenuOption
            {
                HeightRequest = 100,
                WidthRequest = 550,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false
            };
            Grid.SetRow(IPhoneMenuOption, 0);
            Grid.SetRowSpan(IPhoneMenuOption, 3);
            Grid.SetColumn(IPhoneMenuOption, 0);
            IPhoneMenuOption.OnMenuClicked += MenuOption_OnMenuClicked;
            mainGrid.Children.Add(IPhoneMenuOption);

            //Loader
            LoginPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White
            };
            Grid.SetRow(LoginPageLoder, 0);
            Grid.SetRowSpan(LoginPageLoder, 3);
            Grid.SetColumn(LoginPageLoder, 0);
            Grid.SetColumnSpan(LoginPageLoder, 2);
            LoginPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            LoginPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            mainGrid.Children.Add(LoginPageLoder);

            rootLayout.Children.Add(mainGrid, (Constraint)null);
            Content = rootLayout;
        }

        #endregion
    }
}
