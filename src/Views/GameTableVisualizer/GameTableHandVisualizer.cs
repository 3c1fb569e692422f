/*
 * Builds in code a Xamarin.Forms page that lays out a poker table for viewing a hand: background,
 * sponsor logo, table info labels, chips, pots, dealer button, cards, player seats, emoji movers
 * and playback buttons. The constructor calls a fixed sequence of builder methods, and each one
 * creates views and adds them as children of the single MainGridLayout grid, which then becomes
 * the page content. TableBackground must run first because it is the one that creates that grid.
 * Most views take their data through bindings on named properties, so what they show depends on
 * the binding context the page is given. SetGameType separately turns objTable.GameID into the
 * boolean game-type flags, and objTable has to be assigned before it is called.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DLToolkit.Forms.Controls;
using TelviVia.Models;
using Rg.Plugins.Popup.Services;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables;
using TelviVia.Views.GameTables.SubViews;
using TelviVia.ViewModels.GameTableVisualizer;
using Plugin.Multilingual;

namespace TelviVia.Views.GameTableVisualizer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTableHandVisualizer : ContentPage, IDisposable

    {
        //Anonymous Rank Info
        Label lblMyRank;

        //Bg Image
        Grid MainGridLayout;
        Image BackgroundImage, SponserLogo;

        //Table Info
        Label lblTableName, lblBlinds, lblHandnumber, lblRebuy, lblGPS, LevelTime, PlayerName;

        //MainPot
        Label lblMainPot;
        /// <summary>
        /// One chip view for the main pot, while players get ten chip views and the side pots nine.
        /// </summary>
        CSTImageChip MainPot;

        //Player Chips
        CSTImageChip PlayerChip1, PlayerChip2, PlayerChip3, PlayerChip4, PlayerChip5, PlayerChip6, PlayerChip7, PlayerChip8, PlayerChip9, PlayerChip10;

        //Table Side Pots
        CSTImageChip SidePot1, SidePot2, SidePot3, SidePot4, SidePot5, SidePot6, SidePot7, SidePot8, SidePot9;

        //Dealer Button
        Image DealerBtn;

        //Deal Cards
        Image DealCards1, DealCards2, DealCards3, DealCards4, DealCards5, DealCards6, DealCards7, DealCards8, DealCards9, DealCards10;

        //Table Cards
        CSTImageFrame TableCard5, TableCard4, TableCard3, TableCard2, TableCard1;
        Image TableCard01, TableCard02, TableCard03, TableCard04, TableCard05;

        //RIT Table Cards
        CSTImageFrame TableRITCard5, TableRITCard4, TableRITCard3, TableRITCard2, TableRITCard1;

        //Player Control
        Grid playercontrolset;
        CSTVisualizerPlayerControl Player1, Player2, Player3, Player4, Player5, Player6, Player7, Player8, Player9, Player10;

        //Emoji Mover
        Image EmojiMover1, EmojiMover2, EmojiMover3, EmojiMover4, EmojiMover5, EmojiMover6, EmojiMover7, EmojiMover8, EmojiMover9, EmojiMover10;

        //VisualizerAction
        Image BtnPlay, BtnStop, BtnReplay, BtnForward, BtnBackward, BtnNext, BtnPrevious, IconMenu, IconClose;
        Label lblVisualizerSpeed;

        /// <summary>
        /// Starts at 1 rather than 0.
        /// </summary>
        int Count = 1;
        string ActionButtons = string.Empty;

        /// <summary>
        /// Created once per page and reused by the SponserLogo binding as its value converter.
        /// </summary>
        UtilityClasses.GameTableSPONSERLOGOFromURL sponsorLogoConverter = new UtilityClasses.GameTableSPONSERLOGOFromURL();
        OpacityConverter ObjOpacityConverter = new UtilityClasses.OpacityConverter();

        GameTableVisualizerViewModel objGameTablesViewModel;

        public BaseGameTable objBaseGameTable;
        public BaseGameTable objBaseGameTableAllCommandAction;
        public BaseGameTable objBaseGamePlayerAllCommandAction;

        /// <summary>
        /// The collections below without an initializer stay null until something assigns them,
        /// unlike sidePotArray, moveSidePotArray and splitPotList, which start out empty.
        /// </summary>
        List<int> PlayerPositionArray;
        public Dictionary<int, PlayerChipCoOrdinates> PlayerDealerCoordinate;
        public Dictionary<int, PlayerChipCoOrdinates> TempPlayerDealerCoordinate;
        public Dictionary<int, PlayerChipCoOrdinates> PlayerChipCoordinate;
        public Dictionary<int, PlayerChipCoOrdinates> PlayerSeatCoordinate;

        /// <summary>
        /// Keys are ints and values are float amounts; both collections start empty for each page
        /// instance.
        /// </summary>
        public Dictionary<int, float> sidePotArray = new Dictionary<int, float>();
        public Dictionary<int, int> moveSidePotArray = new Dictionary<int, int>();
        private Dictionary<int, float> splitPotList = new System.Collections.Generic.Dictionary<int, float>();

        LastHandDetailsList CurrentHandDeatials;
        AskCreditData ObjCreditData = new AskCreditData();

        string ShowMuckOtherUserName;

        public bool IsTourney;
        public bool IsAnonymous;
        bool IsAutoMuck;
        bool IsRITTable;
        bool IsOmahaTable;
        bool IsTexasTourney;
        bool IsOmahaTourney;
        bool IsOmahaTable5;
        bool IsOmahaTable6;
        bool IsOmahaTable7;
        bool IsActionTaken;

        public bool VisualizerOpenFromTable;
        /// <summary>
        /// These counters and the two System.Timers timers are per-page state; System.Timers
        /// callbacks run on a thread pool thread, not the UI thread.
        /// </summary>
        int levelChangeCounter, tourneyCounter;
        Timer levelChangeTimer, TournamentStartTimer;
        int SplitPotCount;
        long HandNum;
        double currentHandRake, ObjMainPot;
        public string RefererID = string.Empty;
        int DealerSeatNo;
        double defualtCardYLocation;
        HandVisualizerDataList objTable;
        /// <summary>
        /// All these flags start false, as .NET field defaults.
        /// </summary>
        bool IsExist, OpenRITCardGroup1, OpenRITCardGroup2, OpenCardGroup1, OpenCardGroup2;
        bool isRoundCommand;
        private bool disposed;

        /// <summary>
        /// Each page instance gets its own tap recognizers, one per playback or menu icon.
        /// </summary>
        TapGestureRecognizer CloseIconRecognizer = new TapGestureRecognizer(), MenuIconRecognizer = new TapGestureRecognizer(), PreviousRecognizer = new TapGestureRecognizer(), BackwardRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer StopRecognizer = new TapGestureRecognizer(), PlayRecognizer = new TapGestureRecognizer(), ReplayRecognizer = new TapGestureRecognizer();
        TapGestureRecognizer ForwardRecognizer = new TapGestureRecognizer(), NextRecognizer = new TapGestureRecognizer();
        /// <summary>
        /// Wraps IntPtr.Zero with ownsHandle set to false.
        /// </summary>
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        /// <summary>
        /// The builder calls run in order, and only TableBackground creates MainGridLayout, so it
        /// must come first or the later Children.Add calls would dereference null.
        /// </summary>
        public GameTableHandVisualizer()
        {

            // Any exception from a builder is logged and swallowed, so the page still gets
            // constructed; if the failure comes before the Content assignment, the page has no
            // content.
            try
            {
                // This log line and the one after the builders bracket construction, so the gap
                // between their timestamps shows how long the layout took to build.
                ModCommon.ConsoleWriteLine("APPLICATION LOADING 3 " + DateTime.Now.ToLongTimeString());

                TableBackground();
                TableInfo();
                PlayerChips();
                PlayerSidePots();
                DealerButton();
                DealCards();
                AddCommunityCards();
                AddPlayerControls();
                EmojiMover();
                AddActionButtons();


                // Every builder adds its views to this one grid, so setting it as Content shows
                // them all at once.
                this.Content = MainGridLayout;



                ModCommon.ConsoleWriteLine("APPLICATION LOADING 4 " + DateTime.Now.ToLongTimeString());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("CreateGameTable - Message = " + ex.Message + " , " + "STACKSTARCE = " + ex.StackTrace);
            }
        }

        /// <summary>
        /// Reads objTable.GameID, so objTable must be set first or a NullReferenceException is
        /// thrown. Most cases only set flags to true and never clear them, so calling again with a
        /// different GameID can leave old flags set. Cases 23 to 26 also clear the other six- and
        /// seven-card flags. An unlisted GameID leaves every flag as it was.
        /// </summary>
        public void SetGameType()
        {
            switch (objTable.GameID)
            {
                // Game IDs "2" and "3" both set only the Omaha flag.
                case "2":
                    IsOmahaTable = true;
                    break;

                case "3":
                    IsOmahaTable = true;
                    break;

                case "14":
                    // The chained assignment sets both IsOmahaTable and IsRITTable to true.
                    IsRITTable = IsOmahaTable = true;
                    break;

                case "13": //ProRIT
                    IsRITTable = true;
                    break;

                // Cases 8 and 9 fall through together and set IsTourney plus the Texas tourney
                // flag; 10 and 11 do the same with the Omaha tourney flag.
                case "8":
                case "9":
                    IsTourney = IsTexasTourney = true;
                    break;

                case "10":
                case "11":
                    IsTourney = IsOmahaTourney = true;
                    break;

                case "18":  //5 card omaha
                    IsOmahaTable5 = true;
                    break;

                case "19":  //5 card omaha RIT
                    IsRITTable = IsOmahaTable5 = true;
                    break;

                case "21":  //Courchevel
                    IsOmahaTable5 = true;
                    break;

                case "23":  //6 Card Omaha
                    IsOmahaTable6 = true;
                    IsOmahaTable7 = false;
                    IsRITTable = false;
                    break;

                case "24":  //6 Card Omaha
                    IsRITTable = IsOmahaTable6 = true;
                    IsOmahaTable7 = false;
                    break;

                case "25":  //7 Card Omaha
                    IsOmahaTable7 = true;
                    IsOmahaTable6 = false;
                    IsRITTable = false;
                    break;

                case "26":  //7 Card Omaha
                    IsOmahaTable7 = IsRITTable = true;
                    IsOmahaTable6 = false;
                    break;
            }

            // Copied whatever the GameID, including when no case matched.
            IsAnonymous = objTable.IsAnonymous;
        }

        public void TableBackground()
        {
            MainGridLayout = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            //Dynamically Created Row
            MainGridLayout.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(92, GridUnitType.Star) });
            // Star rows split the height in proportion: 92 parts to row 0 and 8 parts to row 1, so
            // on a 1000-unit tall page the rows are 920 and 80.
            MainGridLayout.RowDefinitions.Insert(1, new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

            //Dynamically Created Column
            MainGridLayout.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            //Background Image
            BackgroundImage = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.Fill,
            };
            // The string format appends ".png" to the bound TableBackground value, so a value of
            // "Table1" gives the source "Table1.png".
            BackgroundImage.SetBinding(Image.SourceProperty, new Binding("TableBackground", BindingMode.Default, null, null, "{0}.png"));

            Grid.SetRow(BackgroundImage, 0);
            // Spanning both rows makes the background fill the whole grid height. Views added
            // after it in the same cells draw on top, so it has to be added first.
            Grid.SetRowSpan(BackgroundImage, 2);
            Grid.SetColumn(BackgroundImage, 0);
            MainGridLayout.Children.Add(BackgroundImage);

            SponserLogo = new Image
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 160,
                HeightRequest = 82,
            };
            // sponsorLogoConverter is the value converter for SponserLogo, so the bound value is
            // converted before it is used as the image source.
            SponserLogo.SetBinding(Image.SourceProperty, new Binding("SponserLogo", BindingMode.Default, sponsorLogoConverter));

            // The logo sits in the same two-row cell, centred over the background; it is added
            // after the background so that it draws above it.
            Grid.SetRow(SponserLogo, 0);
            Grid.SetRowSpan(SponserLogo, 2);
            Grid.SetColumn(SponserLogo, 0);
            MainGridLayout.Children.Add(SponserLogo);
        }

        /// <summary>
        /// Each label is centred in the full grid, or anchored to the top-left for the rank, and
        /// moved down by TranslationY. The Y offsets are multiples of 10 scaled by
        /// App.DisplayScaleY, which stacks the labels vertically.
        /// </summary>
        public void TableInfo()
        {
            //lblMyRank
            lblMyRank = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                TextColor = Color.White,
                Opacity = 0.8,
                FontSize = 12,
                TranslationX = 15,
                TranslationY = Math.Round(App.DisplayScaleY * 40, 1),
            };
            // The plain string overload binds Text to MyRank on the binding context with no format
            // string.
            lblMyRank.SetBinding(Label.TextProperty, "MyRank");

            Grid.SetRow(lblMyRank, 0);
            Grid.SetRowSpan(lblMyRank, 2);
            Grid.SetColumn(lblMyRank, 0);
            MainGridLayout.Children.Add(lblMyRank);

            //lblTableName
            lblTableName = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.3,
                FontSize = 12,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * 35, 1),
            };
            // Offset example: with App.DisplayScaleY at 1.5, the table name sits 52.5 units down
            // from centre, the blinds 67.5 and the hand number 82.5.
            lblTableName.SetBinding(Label.TextProperty, "TableNameId");

            Grid.SetRow(lblTableName, 0);
            Grid.SetRowSpan(lblTableName, 2);
            Grid.SetColumn(lblTableName, 0);
            MainGridLayout.Children.Add(lblTableName);

            //lblBlinds
            lblBlinds = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.3,
                FontSize = 12,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * 45, 1)
            };
            // The format wraps the value, so a Blinds value of "10/20" shows as "Blinds:10/20".
            lblBlinds.SetBinding(Label.TextProperty, new Binding("Blinds", BindingMode.Default, null, null, "Blinds:{0}"));

            Grid.SetRow(lblBlinds, 0);
            Grid.SetRowSpan(lblBlinds, 2);
            Grid.SetColumn(lblBlinds, 0);
            MainGridLayout.Children.Add(lblBlinds);

            //lblHandnumber
            lblHandnumber = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.3,
                FontSize = 12,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * 55, 1)
            };
            // The format turns a HandNumber of 1234 into "Hand Number : 1234".
            lblHandnumber.SetBinding(Label.TextProperty, new Binding("HandNumber", BindingMode.Default, null, null, "Hand Number : {0}"));

            Grid.SetRow(lblHandnumber, 0);
            Grid.SetRowSpan(lblHandnumber, 2);
            Grid.SetColumn(lblHandnumber, 0);
            MainGridLayout.Children.Add(lblHandnumber);

            //lblRebuy
            lblRebuy = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.3,
                FontSize = 12,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * 65, 1)
            };
            lblRebuy.SetBinding(Label.TextProperty, new Binding("RebuyCount", BindingMode.Default, null, null, "Rebuy : {0}"));
            // Bindings resolve properties on the binding context, so this visibility follows an
            // IsTourney property there, not this page's public IsTourney field.
            lblRebuy.SetBinding(Label.IsVisibleProperty, new Binding("IsTourney", BindingMode.Default, null, null));

            Grid.SetRow(lblRebuy, 0);
            Grid.SetRowSpan(lblRebuy, 2);
            Grid.SetColumn(lblRebuy, 0);

            //lblGPS
            lblGPS = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.3,
                FontSize = 12,
                Text = "",
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * 65, 1)
            };

            Grid.SetRow(lblGPS, 0);
            Grid.SetRowSpan(lblGPS, 2);
            Grid.SetColumn(lblGPS, 0);

            // Level Time
            LevelTime = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.Yellow,
                Opacity = 0.4,
                FontSize = 12,
                TranslationX = 0,
                TranslationY = Math.Round(App.DisplayScaleY * 75, 1)
            };
            // Shown in yellow, unlike the white labels, and only visible when the bound IsTourney
            // is true, through the binding on the next line.
            LevelTime.SetBinding(Label.TextProperty, "LevelTime");
            // Same visibility rule as the rebuy label, so the level time shows only when the bound
            // IsTourney is true.
            LevelTime.SetBinding(Label.IsVisibleProperty, new Binding("IsTourney", BindingMode.Default, null, null));

            Grid.SetRow(LevelTime, 0);
            Grid.SetRowSpan(LevelTime, 2);
            Grid.SetColumn(LevelTime, 0);
            MainGridLayout.Children.Add(LevelTime);


            //Player Name
            PlayerName = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                Opacity = 0.4,
                FontSize = 12,
                TranslationX = 0,
                TranslationY = IsTourney ? Math.Round(App.DisplayScaleY * 95, 1) : Math.Round(App.DisplayScaleY * 65, 1)
            };
            // Setting Source makes this binding read UserEmail from App.objMainUserViewModel
            // instead of the page's binding context. The TranslationY above reads the IsTourney
            // field when the label is built, and during construction the field still has its
            // default false, so the offset is DisplayScaleY times 65.
            PlayerName.SetBinding(Label.TextProperty, new Binding("UserEmail", BindingMode.Default, null, null, null) { Source = App.objMainUserViewModel });
            Grid.SetRow(PlayerName, 0);
            Grid.SetRowSpan(PlayerName, 2);
            Grid.SetColumn(PlayerName, 0);
            MainGridLayout.Children.Add(PlayerName);

        }
    }
}
