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
using ModernHttpClient;
using Newtonsoft.Json;

namespace TelviVia.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLobby : ContentPage, IDisposable
    {
        GameLobbyViewModel vm = new GameLobbyViewModel();

        MTTTables MTTListObj;
        bool IsClicked;
        Animation RequestAnimation = new Animation();
        string RewardsURL = ModCommon.BaseURL + "/app/rewards.asp";
        string RewardsTitle = "Rewards";
        int RewardsVersion;

        RewardDetails ObjRewardsData;

        public HomeLobby()
        {
            // BindingContext is set before InitializeComponent so the XAML bindings resolve
            // against this view model as soon as they are created.
            BindingContext = vm;
            InitializeComponent();
            // The view model can ask for a refresh of the tournament list at any time; each
            // request reloads it from scratch through GetUpcomingTournaments.
            vm.UpdateTournamentLobby += () =>
            {
                GetUpcomingTournaments();
            };
            // Login data arrives after the page exists, so the leaderboard labels, rewards,
            // notifications and admin messages are set up only when "LoadValuesAfterLogin" is
            // sent. Every time that message arrives, another DisplayAdminMessages handler is
            // added, so repeated logins show each admin message once per handler.
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "LoadValuesAfterLogin", (App sender) => {
                try
                {
                    SetLeaderBoardPage();

                    // Play-money users get no rewards lookup, no notification popup and no bell
                    // icon.
                    if (!ModCommon.IsPlayMoneyUser)
                    {
                        GetRewardsDetails();

                        ShowNotifications();

                        IconNotification.IsVisible = true;
                    }

                    // Admin messages are wired only if the user view model already exists when the
                    // login message arrives; otherwise this page never shows them.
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

        private void ShowNotifications()
        {
            // The notification popup is pushed on the UI thread because the login message can be
            // handled off it.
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

                // A "no data" image left over from an earlier visit is hidden before the list
                // reloads, so it does not flash over fresh results.
                if (ImgNoDataFound.IsVisible)
                {
                    ImgNoDataFound.IsVisible = false;
                }

                GetUpcomingTournaments();

                // Each appearance starts with the menu and the tournament frame closed.
                MenuOption_OnMenuClicked
                    (false);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomePage-OnAppearing " + ex.Message.ToString()); }
        }

        public async void SetLeaderBoardPage()
        {
            // This reads App.objMainUserViewModel without a null check, so it must be called only
            // once login has filled it in.
            this.lblVIPLevel.Text = App.objMainUserViewModel.MTTRank;

            // The screen name is shown only for real-money, non-promo users; for anyone else the
            // label keeps whatever text it already had.
            if (!App.objMainUserViewModel.IsPlayMoneyUser && App.objMainUserViewModel.IsPromoUser == false)
            {
                this.lblUsername.Text = App.objMainUserViewModel.ScreenName;
            }
            lblVIPPoints.Text = ModCommon.GetCommaSeparatedValue(App.objMainUserViewModel.TotalPoints.ToString());

            lblPlayerCount.Text = ModCommon.GetCommaSeparatedValue(Convert.ToString(App.objMainUserViewModel.NOPlayers.ToString()));
            lblTableCount.Text = ModCommon.GetCommaSeparatedValue(Convert.ToString(App.objMainUserViewModel.NOTables.ToString()));
            lblJackpot.Text = ModCommon.GetCommaSeparatedValue(Convert.ToString(App.objMainUserViewModel.PrizePool.ToString()));
        }

        async void OnOpenCashierTapped(object sender, EventArgs args)
        {
            try
            {
                // IsClicked is one guard shared by the cashier, bell, gift and list-tap handlers,
                // so only one of these navigations runs at a time. If the awaited push throws, the
                // catch leaves IsClicked true, and all these taps stay blocked until the page is
                // rebuilt.
                if (!IsClicked)
                {
                    IsClicked = true;

                    // The cashier is not opened again if it is already the top modal page, so
                    // repeated taps cannot stack copies of it.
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
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new GiftPopup(RewardsTitle, RewardsURL), true);

                    IsClicked = false;

                    // The gift version is stored only after the popup push has finished, so a
                    // failed push leaves the stored version unchanged.
                    SettingsImplementationChanges.GiftVersionCode = RewardsVersion;
                }
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message.ToString()); }
        }

        /// <summary>
        /// A tap on the background only closes the menu and never opens it; the menu used depends
        /// on whether the user plays with play money.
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
        /// This toggles the menu for the current account type, and FrameTourn always shows or hides
        /// together with it.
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

        private async void GetUpcomingTournaments()
        {
            try
            {
                // The list height is reset on every load, and these one-step animations run the
                // visibility changes through the animation system instead of setting them
                // directly.
                this.Tournaments_List.HeightRequest = 170;

                //Hide NoData Found Image
                ImgNoDataFound.Animate("HIDEIMAGENODATAFOUND", new Animation(v => ImgNoDataFound.IsVisible = false, 0, 1), 1, 1, Easing.Linear);

                MTTListObj = await vm.GetAllTournaments();
                // A null result and a result without tables are treated alike: the list is cleared
                // and hidden, and the "no data" image is shown.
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

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (!IsClicked)
                {
                    IsClicked = true;

                    // This is the same top-modal check as in OpenTourneyLobby; doing it here as
                    // well resets the selection at once when the details page is already open.
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(TournamentGameDetails))
                    {
                        MTTTables.MTTGameTable item = (MTTTables.MTTGameTable)e.Item;
                        // OpenTourneyLobby only queues work on the UI thread, so IsClicked is
                        // cleared before the details page has actually been pushed.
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
        /// TournamentData is read through dynamic, so it must expose TourID and Password at
        /// runtime, or the push throws and is only logged by the inner catch.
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
                            // The second argument is always true when the page is opened from this
                            // lobby.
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

        void tournament_Expand(object sender, EventArgs e)
        {
            try
            {
                // Rows 2, 4 and 6 are the collapsible sections, and a height of 34 is their
                // collapsed header. Expanding one section collapses it and sets the other two to
                // Auto.
                this.mainGrid2.RowDefinitions[4].Height = new GridLength(1, GridUnitType.Auto);
                this.mainGrid2.RowDefinitions[2].Height = new GridLength(34, GridUnitType.Absolute);
                this.mainGrid2.RowDefinitions[6].Height = new GridLength(1, GridUnitType.Auto);
                this.Tournaments_List.IsVisible = true;
                this.TourImg1.Opacity = 1;
                this.TourImg.Opacity = 0;
                // TourImg1 and TourImg change places by opacity to show which tournament header
                // state is active.
                this.img_tourry_expand_collaps.Source = "icon_minus";

            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomeLobby-tournament_Expand " + ex.Message.ToString()); }
        }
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
        /// IsClick sets the menu to a fixed state instead of toggling it; passing false always
        /// closes both the menu and FrameTourn.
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

        public async void GetRewardsDetails()
        {
            try
            {
                // If the fetch fails or returns null, the default rewards URL, title and a version
                // of 0 stay in use.
                ObjRewardsData = await vm.GetRewardDetails();

                if (ObjRewardsData != null)
                {
                    RewardsTitle = ObjRewardsData.Title;
                    RewardsURL = ObjRewardsData.PageLink;
                    // Convert.ToInt32 throws on text that is not a number; the catch then leaves
                    // the title and URL already assigned with the old version.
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

        void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                App.objMainUserViewModel.isBackBtnVisible = true;
                // The modal push is not awaited, so errors it raises later are not caught here,
                // and taps are not guarded by IsClicked.
                this.Navigation.PushModalAsync(new ProfilePage());
            }
            catch (Exception ex) { ModCommon.TraceLog("Error HomeLobby-OnNickname_Tapped " + ex.Message.ToString());  }

        }

        #region Memory_Management

        /// <summary>
        /// The finalizer goes through the public Dispose, so the dispose path also runs when the
        /// object is collected without being disposed.
        /// </summary>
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
        /// The handle wraps IntPtr.Zero and owns it; its Dispose runs only on the disposing path.
        /// </summary>
        private readonly SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, true);
        private bool disposed;

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated Dispose calls do nothing.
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

    }
}
