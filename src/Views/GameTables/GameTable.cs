/*
 * Declares the fields and constructor of a Xamarin.Forms page for one game table that also
 * implements IDisposable. The constructor stores the object it is given and then calls a fixed
 * series of setup methods. It adds the gesture panels only when a settings flag is on, then
 * assigns MainGridLayout as the page's Content, runs InitializeComponent and turns on the iOS safe
 * area. Field initializers run before that body, so the dictionaries, collections, gesture
 * recognizers and converters already exist when the setup methods run. Any exception in the body
 * is logged and swallowed, which leaves the page partly built instead of failing construction.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using TelviVia.ViewModels.GameTables;
using TelviVia.Models;

using TelviVia.UtilityClasses;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using TelviVia.Views.GameTables.SubViews;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using System.Threading;
using Microsoft.Win32.SafeHandles;
using System.Collections.ObjectModel;
using TelviVia.Views.GlobalTournaments;
using System.Timers;
using Plugin.CurrentActivity;
using TelviVia.Views.CommanPages;
using TelviVia.Views.Chat;
using SkiaSharp;
using TelviVia.NativeControls;

namespace TelviVia.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// The constructor hands MainGridLayout to Content, but this declaration does not create
        /// it, so it stays null unless a setup call assigns it first.
        /// </summary>
        private Grid MainGridLayout;
        private Image TableBackgroundImage;

        Image SponserLogo;
        /// <summary>
        /// This converter is a field initializer, so it exists before any setup method in the
        /// constructor runs.
        /// </summary>
        UtilityClasses.GameTableSPONSERLOGOFromURL sponsorLogoConverter = new UtilityClasses.GameTableSPONSERLOGOFromURL();
        //Table Information
        private Label lblMyRank, lblTableName, lblBlinds, lblHandnumber, lblRebuy, lblGPS, LevelTime, PlayerName;

        //Pot Chips
        Label lblMainPot;
        CSTImageChip MainPot;

        #region Chips and Side Pot Images

        CSTImageChip  PlayerChip1, PlayerChip2, PlayerChip3, PlayerChip4, PlayerChip5, PlayerChip6, PlayerChip7, PlayerChip8, PlayerChip9, PlayerChip10;
        CSTImageChip SidePot1, SidePot2, SidePot3, SidePot4, SidePot5, SidePot6, SidePot7, SidePot8, SidePot9;

        #endregion

        #region Button images

        Image DealerBtn;

        #endregion

        #region Dealing Cards

        Image DealCards1, DealCards2, DealCards3, DealCards4, DealCards5, DealCards6, DealCards7, DealCards8, DealCards9, DealCards10;

        #endregion

        #region Community Cards

        CSTImageFrame  TableCard5, TableCard4, TableCard3, TableCard2, TableCard1;
        Image TableCard01, TableCard02, TableCard03, TableCard04, TableCard05;

        CSTImageFrame TableRITCard5, TableRITCard4, TableRITCard3, TableRITCard2, TableRITCard1;

        KeepAliveCtrGrid networkCNTRL;

        #endregion

        Grid PlayerControlSet;// Contains All Player UIControl

        CSTMultiTableTabBar MultiTableTabBarView;
         
        // will contains All Player UIControl.       
        CSTPlayerControl Player1, Player2, Player3, Player4, Player5, Player6, Player7, Player8, Player9, Player10; // will contains All Player UIControl.
        //Chat
        Image IconChat, imgSlider;

        #region Emojis
        Image EmojiMover1, EmojiMover2, EmojiMover3, EmojiMover4, EmojiMover5, EmojiMover6, EmojiMover7, EmojiMover8, EmojiMover9, EmojiMover10;

        #endregion

        //BetBar
        CSTGameTableBetBarControl BetBar;
        //BtnControles
        CSTActionButtons PlayerActionButton;
        CSTPrePlayButton PlayerPrePlayButton;
        CSTActionControl ActionControl;

        Image IconSwipeUpGesture;
        NativeLabel LblSwipeUpGesture;
        Image IconScrollGesture;
        NativeLabel LblScrollGesture;

        CSTNotificationBox TableNotifier;

        #region ControlBar Menu
        CSTGameTableMenuControl PlayerMenuControl;
        #endregion


        NoInternetView NoInterNetConnectionView;
        TourneyAddOnRebuyView TourneyAddOnRebuy;
        TourneyDealDetailsView TourneyDealView;
        //Close Tourney Game
        CloseGameTableView ObjCloseGameTableView;
        TournamentWinnerView ObjTourneyWinnerPanel;
        GameTablesViewModel objGameTablesViewModel;
        public BaseGameTable objBaseGameTable;
        public BaseGameTable objBaseGameTableAction;
        public BaseGameTable objBaseGameTablePrePlayeAction;
        public BaseGameTable objBaseGameTableAllCommandAction;
        public BaseGameTable objBaseGamePlayerAllCommandAction;
        /// <summary>
        /// Both side-pot dictionaries start empty and are keyed by int; sidePotArray maps to float
        /// amounts and moveSidePotArray to int values.
        /// </summary>
        public Dictionary<int, float> sidePotArray = new Dictionary<int, float>();
        public Dictionary<int, int> moveSidePotArray = new Dictionary<int, int>();
        string ShowMuckOtherUserName;

        /// <summary>
        /// IsTourney and IsAnonymous are public, so code outside the page can read or set them; the
        /// other table-type flags below are private, and every flag starts false.
        /// </summary>
        public bool IsTourney = false;
        public bool IsAnonymous = false;
        bool IsAutoMuck = false;
        bool IsRITTable = false;
        bool IsOmahaTable = false;
        bool IsTexasTourney = false;
        bool IsOmahaTourney = false;

        bool IsOmahaTable5 = false;
        bool IsOmahaTable6 = false;
        bool IsOmahaTable7 = false;

        bool IsActionTaken = false;
        public string RefererID = string.Empty;
        bool IsReleaseMemory = false;
        /// <summary>
        /// Both counters start at 0. The two timers declared on the next line are left null here,
        /// so any code that uses them must create them first.
        /// </summary>
        int levelChangeCounter = 0, tourneyCounter = 0;
        System.Timers.Timer levelChangeTimer , TournamentStartTimer;
        public bool IsDeviceGPSIsEnable = false;


        int SplitPotCount = 0;
        /// <summary>
        /// Unlike splitPotList, PlayerPositionArray and the coordinate dictionaries have no
        /// initializer, so they are null until something assigns them.
        /// </summary>
        public List<int> PlayerPositionArray;
        public Dictionary<int, PlayerChipCoOrdinates> PlayerDealerCoordinate;
        public Dictionary<int, PlayerChipCoOrdinates> TempPlayerDealerCoordinate;

        public Dictionary<int, PlayerChipCoOrdinates> PlayerChipCoordinate;

        public Dictionary<int, PlayerChipCoOrdinates> PlayerSeatCoordinate;
        public Dictionary<int, float> splitPotList = new Dictionary<int, float>();

        /// <summary>
        /// ObservableCollection raises change notifications, so anything bound to these lists sees
        /// items as they are added or removed.
        /// </summary>
        public ObservableCollection<TableResult> tablePlayerList = new ObservableCollection<TableResult>();
        public ObservableCollection<TableResult> tableWatcherList = new ObservableCollection<TableResult>();
        public ObservableCollection<LastHandDetailsList> tablePlayerHandList = new ObservableCollection<LastHandDetailsList>();

        LastHandDetailsList CurrentHandDeatials;
        private PlayerCards ObjPlayerCards;
        bool CreditPopupManually = false;
        long HandNum = 0;
        double currentHandRake = 0.0;
        double ObjMainPot = 0.0;
        int DealerSeatNo = 0;
        #region Popups

        GameTableSettingPopup ObjTableSettingPopup;

        ChatBox ObjChatBox;
        PlayerHandHistory ObjPlayerHandHistory;
        PlayerRealtimeResult ObjplayerRealtimeResult;
        RunningTourneyInfo ObjrunningTourneyInfo;
        ShowOwnProfileData ObjShowOwnProfileData;
        ShowOtherProfileData ObjShowOtherProfileData;
        CreditForm ObjTableCreditForm;
        TableExitPopup ObjTableExitPopup;
        GameTableInfoPopup ObjgameTableInfoPopup;
        TourneyInfo ObjTourneyInfo;

        //Slide Up Panel
        CSTGameTableSlideUpPanel slideUp;


        BoxView BottomMenuBG;
        /// <summary>
        /// The four tap recognizers and the swipe recognizer are created with the page. The swipe
        /// recognizer reacts only to upward swipes because its Direction is set to Up.
        /// </summary>
        TapGestureRecognizer ChatIconRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer SloderIconRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer SponserLogoRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer BottomMenuBGRecognizer = new TapGestureRecognizer();
        SwipeGestureRecognizer SwipeUpGeasture = new SwipeGestureRecognizer() { Direction = SwipeDirection.Up };
        ProfileWebView ObjWebView;

        double defualtCardYLocation = 0.0;
        int Count = 1;
        string ActionButtons = string.Empty;
        /// <summary>
        /// Because objTable is dynamic, member access on it is bound at run time, and a missing
        /// member throws only when the line that uses it runs.
        /// </summary>
        dynamic objTable;
        AskCreditData ObjCreditData = new AskCreditData();
        TournamentRebuyAddOnData ObjTournamentRebuyData = new TournamentRebuyAddOnData();

        FoldCheckPopup ObjFoldCheckPopup;

        #endregion

        bool OpenRITCardGroup1, OpenRITCardGroup2;
        /// <summary>
        /// A hand run twice: the first board's winning cards were checked, the next are the second board's.
        /// </summary>
        bool FirstBoardChecked;
        bool OpenCardGroup1, OpenCardGroup2;
        bool isRoundCommand;
        bool disposed;
        /// <summary>
        /// A SafeFileHandle around IntPtr.Zero that does not own it; it backs the IDisposable
        /// pattern together with the disposed flag.
        /// </summary>
        System.Runtime.InteropServices.SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

       OpacityConverter ObjOpacityConverter = new OpacityConverter();
        /// <summary>
        /// TempObj can be any object and is stored as it is; this constructor does not check it for
        /// null.
        /// </summary>
        public GameTable(object TempObj)
        {
            try
            {
                // It is stored before any other step, so every later call in this constructor can
                // reach it through objTable.
                objTable = TempObj;
                SetGameType();
                TableBackground();
                NetworkControl();
                TableInfo();
                PlayerChips();
                PlayerSidePots();
                DealerButton();
                DealCards();
                AddPlayerControls();
                ChatAndMenuIcon();
                AddCommunityCards();
                EmojiMover();
                AddActionButtons();
                GameTablePanel();

                // The gesture hint panels are built only when this setting is true; otherwise this
                // constructor leaves IconSwipeUpGesture and the related label and icon fields
                // untouched.
                if (SettingsImplementationChanges.IsShowGameTableGestures)
                {
                    ScreenGesturesPanels();
                }

                SetGameTypeToPlayerControl();
                AddPopups();
                SubscribeMessages(); SubscribeTableSocial();
                ObjPlayerCards = new PlayerCards();
                AddSmallTableTabBar();
                // Content is assigned only after all the layout calls above; a throw earlier in
                // the try skips this line and leaves the page without this grid.
                Content = MainGridLayout;

                // InitializeComponent runs after Content has already been set and before the iOS
                // setting.
                this.InitializeComponent();
               // On<iOS>() selects the iOS platform configuration, so the safe-area setting takes
               // effect only when the page runs on iOS.
               Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(this.On<iOS>(), true);

            }
            catch (Exception err)
            {
                // The catch logs the message and stack trace and does not rethrow, so the caller
                // still gets a page object even when setup stopped partway.
                ModCommon.TraceLog(String.Format("CreateGameTable - Message = {0} , STACKSTARCE = {1}", err.Message, err.StackTrace));
            }
        }

    }
}
