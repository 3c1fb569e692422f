/*
 * Builds the home lobby page in code and handles its header taps. The header labels bind to the
 * app-wide main user view model, while the tournament list and busy loader bind to the lobby model
 * set as the page's binding context. The name, bank icon, bell and background tap handlers share
 * one guard sequence. Each first stops if a plain popup page is on the popup stack, then does
 * nothing while the card game canvas holds the tournament detail header grid. Otherwise it closes
 * any open menu and pushes a modal page.
 */
using Android.OS;
using Com.Scanbot.Sdk;
using RedPoker.Helpers;
using TelviVia.Models;
using TelviVia.NativeControls;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Cashier;
using TelviVia.ViewModels.Home;
using TelviVia.ViewModels.Lobby;
using TelviVia.ViewModels.Login;
using TelviVia.ViewModels.Tournament;
using TelviVia.Views.Card;
using TelviVia.Views.Lobby;
using TelviVia.Views.Menu;
using TelviVia.Views.Tournaments;
using RedPokerDataAccessLayer.DAL;
using RedPokerDataAccessLayer.Entities;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Security.Cryptography;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLobby : ContentPage, IDisposable
    {
        #region Cashier Model

        /// <summary>
        /// Model references are read once by field initializers, before the constructor body runs,
        /// so later replacement of the App static fields is not seen here.
        /// </summary>
        CashierModel objCashierModel = CashierModel.GetInstance();
        #endregion

        #region Lobby Model

        LobbyModel objLobbyModel = LobbyModel.GetInstance();
        #endregion

        #region Inbox Model

        HomeModel objHomeModel = HomeModel.GetInstance();
        #endregion

        #region Main User Model

        MainUserViewModel objMainUser_Model = App.objMainUserViewModel;
        #endregion

        #region Login Model

        LoginModel objLoginModel = App.objLoginModel;
        #endregion

        #region Refer Friend Model

        UserReferFriendModel objReferFriendModel = App.objUserReferFriendModel;
        #endregion

        #region Tournament Model

        TournamentModel objTournamentModel = TournamentModel.GetInstance();
        #endregion

        #region Layout Controls

        /// <summary>
        /// Assigned only inside InitializeComponent; they stay null if layout building throws
        /// before reaching them.
        /// </summary>
        Label lblVIPPoints;
        Label lblVIPLevel;
        Label lblJackpot;
        Label lblPlayerCount;
        Label lblTableCount;
        Label lblUsername;
        Image IconShowCashier;
        Image IconNotification;
        WebView CV_AdvertiseBanner;
        Grid mainGrid2;
        Image ImgNoDataFound;
        Image TourImg;
        Image TourImg1;
        Label lblTournaments;
        Image img_tourry_expand_collaps;
        AbsoluteLayout PageLoderParent;
        ActivityIndicator ActPageLoder;
        ListView Tournaments_List;
        BoxView FrameTourn;
        TelviVia.Views.Menu.MenuOption MenuOption;
        TelviVia.Views.IPhone.IPhoneMenuOption IPhoneMenuOption;
        ActivityIndicator LoginPageLoder;
        #endregion

        #region Constructor

        /// <summary>
        /// A failure during layout or binding is only logged, so the page can still be shown partly
        /// built and without a binding context.
        /// </summary>
        public HomeLobby()
        {
            try
            {
                LogHelper.SaveLog("HomeLobby Constructor");

                InitializeComponent();
                // Set after layout so the unsourced bindings ("Items", "IsRefreshing",
                // "RefreshCommand", "IsBusy") resolve against the lobby model.
                BindingContext = objLobbyModel;
            }
            catch(Exception ex)
            {
                NLogHelper.AddErrorLogEntry($"HomeLobby: {ex.Message}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace);
            }
        }

        #endregion

        #region Layout

        /// <summary>
        /// Builds the page by hand. Star sizes act as proportions: main rows 14/15/71 give the
        /// header, banner and tournament area 14%, 15% and 71% of the height. Header columns sum to
        /// 100, so each value is a percentage of the width. Header rows sum to 55, so the stat
        /// boxes spanning rows 3–4 (12+12) take 24/55, about 44% of the header height. The five
        /// tournament header elements all toggle the list through tournament_Expand. The overlay,
        /// menus and loader are added last so they draw above the rest.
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
            AbsoluteLayout.SetLayoutBounds(ActPageLoder, new Rectangle(0.5, 0.5, 0.25, 0.25));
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

            rootLayout.Children.Add(mainGrid);
            Content = rootLayout;
        }

        #endregion

        #region Generic Methods [OnBellTap - OnOpenCashierTapped - OnNickname_Tapped - OnImageBGTap]

        /// <summary>
        /// Opens either the tutorial video link or the inbox; any exception, including the
        /// deliberate popup abort, ends in the log call below.
        /// </summary>
        private async void OnBellTap(object sender, EventArgs e)
        {
            try
            {
                //Check if action sheet is open (Multiple Login)
                PopupNavigation.Instance.PopupStack.ToList().ForEach(x =>
                {
                    // Exact type comparison, so only a popup of the base PopupPage type blocks the
                    // tap, not a subclass.
                    if (x.GetType().Equals(typeof(Rg.Plugins.Popup.Pages.PopupPage)))
                    {
                        // The alert is not awaited; the throw that follows aborts the handler
                        // while the alert is still showing.
                        Application.Current.MainPage.DisplayAlert(null, "Youhavepopuponscreesftillopenplspressyourpopupifyouwanttocontiue", "OK");
                        // Throwing inside ForEach stops the scan and jumps to the outer catch,
                        // which is how the tap is cancelled.
                        throw new Exception("ActionSheetOpen");
                    }
                });

                // With no received items, the user is asked first; the action proceeds only when
                // they pick the accept button.
                if (!App.cardGameView.MainCanvasView.Children.Contains(App.cardGameView._setTournamentDetail.HeaderGrid))
                    if ((objHomeModel.ItemsReceived != null && objHomeModel.ItemsReceived.Count > 0) || await App.Current.MainPage.DisplayAlert(null, "nonotificationfound", "getlatestnotification", "No"))
                    {
                        // Menus are hidden directly here rather than through OnTappedMenuHideShow
                        // as in the other handlers.
                        if (App.cardGameView.IsMenuClicked)
                        { MenuOption.IsVisible = false; IPhoneMenuOption.IsVisible = false; }

                        // Persisted flag with default false, so a fresh install takes the tutorial
                        // branch.
                        bool IsGameIntroWatched = Preferences.Get(Utility.Utility.GetKnown("IsGameIntroWatched", 1), false);
                        // The tutorial branch runs only when neither the model flag nor the stored
                        // preference marks it watched.
                        if (!objHomeModel.IsTaskWatchVIdeoTutorial && !IsGameIntroWatched)
                        {
                            objInboxGM listItem = objHomeModel.ItemsReceived.FirstOrDefault(x => x.HeaderText == Utility.Utility.GetKnown("Tutorialvideo", 1));
                            if (listItem == null)
                            {
                                // When the item is not found, the inbox is refreshed once and
                                // searched again; it may still be null.
                                await objHomeModel.RefreshPropertyChanged(new InboxGM());
                                listItem = objHomeModel.ItemsReceived.FirstOrDefault(x => x.HeaderText == Utility.Utility.GetKnown("Tutorialvideo", 1));
                            }

                            // An unviewed item forces the model flag back to false so the check
                            // below passes.
                            if(listItem != null && !Convert.ToBoolean(listItem.IsViewd))
                                objHomeModel.IsTaskWatchVIdeoTutorial = false;

                            if(!objHomeModel.IsTaskWatchVIdeoTutorial && !IsGameIntroWatched)
                            {
                                if (listItem != null)
                                {
                                    // A malformed footer link throws here and ends the handler
                                    // through the catch, before any launch or preference write.
                                    Uri uri = new Uri(listItem.FooterText);
                                    // The engagement task is recorded only when the launcher
                                    // reports that it opened the link.
                                    if (await Launcher.TryOpenAsync(listItem.FooterText))
                                        try { PerformUserEngagementTask(TaskEnumHelper.WatchTutorialVideo); } catch (System.Threading.Tasks.TaskCanceledException) { }

                                    // Written whether or not the link opened, so the next bell tap
                                    // goes straight to the inbox.
                                    Preferences.Set(Utility.Utility.GetKnown("IsGameIntroWatched", 1), true);
                                }
                            }
                        }
                        else
                        {
                            // Reached whenever the tutorial is already marked watched by the model
                            // or the preference.
                            await Navigation.PushModalAsync(new InboxView());
                        }
                    }
            }
            catch (Exception ex)
            {
                NLogHelper.AddErrorLogEntry($"OnBellTap: {ex.Message}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace);
            }
        }

        /// <summary>
        /// Opens the cashier modal from the bank icon, which starts hidden.
        /// </summary>
        private async void OnOpenCashierTapped(object sender, EventArgs e)
        {
            try
            {
                //Check if action sheet is open (Multiple Login)
                PopupNavigation.Instance.PopupStack.ToList().ForEach(x => 
                {
                    if (x.GetType().Equals(typeof(Rg.Plugins.Popup.Pages.PopupPage)))
                    {
                        Application.Current.MainPage.DisplayAlert(null, "Youhavepopuponscreesftillopenplspressyourpopupifyouwanttocontiue", "OK");
                        throw new Exception("ActionSheetOpen");
                    }
                });

                // Blocked while the tournament detail header is on the game canvas, the same check
                // the other header handlers use.
                if (!App.cardGameView.MainCanvasView.Children.Contains(App.cardGameView._setTournamentDetail.HeaderGrid))
                {
                    // An open menu is closed first so it is not left showing when the modal is
                    // dismissed.
                    if (MenuOption.IsVisible || IPhoneMenuOption.IsVisible)
                        OnTappedMenuHideShow();

                    await Navigation.PushModalAsync(new CashierView());
                }
            }
            catch(Exception ex) 
            {
                NLogHelper.AddErrorLogEntry($"OnOpenCashierTapped: {ex.Message}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace);
            }
        }

        /// <summary>
        /// Opens the user profile from a tap on the bound username label.
        /// </summary>
        private async void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                //Check if action sheet is open (Multiple Login)
                PopupNavigation.Instance.PopupStack.ToList().ForEach(x =>
                {
                    if (x.GetType().Equals(typeof(Rg.Plugins.Popup.Pages.PopupPage)))
                    {
                        Application.Current.MainPage.DisplayAlert(null, "Youhavepopuponscreesftillopenplspressyourpopupifyouwanttocontiue", "OK");
                        throw new Exception("ActionSheetOpen");
                    }
                });

                if (!App.cardGameView.MainCanvasView.Children.Contains(App.cardGameView._setTournamentDetail.HeaderGrid))
                {
                    if (MenuOption.IsVisible || IPhoneMenuOption.IsVisible)
                        OnTappedMenuHideShow();

                    await Navigation.PushModalAsync(new UserProfileView());
                }
            }
            catch (Exception ex) 
            {
                NLogHelper.AddErrorLogEntry($"OnNickname_Tapped: {ex.Message}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace);
            }
        }

        /// <summary>
        /// Fires for taps on the main grid itself and opens the account view after the same guards.
        /// </summary>
        private async void OnImageBGTap(object sender, EventArgs e)
        {
            try
            {
                //Check if action sheet is open (Multiple Login)
                PopupNavigation.Instance.PopupStack.ToList().ForEach(x =>
                {
                    if (x.GetType().Equals(typeof(Rg.Plugins.Popup.Pages.PopupPage)))
                    {
                        Application.Current.MainPage.DisplayAlert(null, "Youhavepopuponscreesftillopenplspressyourpopupifyouwanttocontiue", "OK");
                        throw new Exception("ActionSheetOpen");
                    }
                });

                if (!App.cardGameView.MainCanvasView.Children.Contains(App.cardGameView._setTournamentDetail.HeaderGrid))
                {
                    if (MenuOption.IsVisible || IPhoneMenuOption.IsVisible)
                        OnTappedMenuHideShow();

                    await Navigation.PushModalAsync(new UserAccountView() { });
                }
            }
            catch (Exception ex)
            {
                NLogHelper.AddErrorLogEntry($"OnImageBGTap: {ex.Message}", System.Reflection.MethodBase.GetCurrentMethod().Name, ex.StackTrace);
            }
        }

        #endregion
    }
}
