/*
 * Builds the poker table page as views stacked in one grid cell, and handles the server commands
 * the view model passes to it. The build steps depend on their order. SetGameType sets the variant
 * flags that TableInfo and GameTablePanel read. TableBackground creates MainGridLayout, and every
 * later AddToTable call needs it. Each view spans both grid rows, so a view added later draws over
 * earlier ones, and each view is placed by TranslationX/Y scaled with App.DisplayScaleX/Y. Command
 * handlers keep pot state in sidePotArray, moveSidePotArray, splitPotList, ObjMainPot and
 * ActionButtons: POTAMT and SIDEPOT fill it, WINNER moves the bets into the pots and the pots to
 * the winners, and CLEARTABLE resets it for the next hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.CommanPages;
using TelviVia.Views.GameTables.SubViews;
using Xamarin.Forms;

namespace TelviVia.Views.GameTables
{
    /// <summary>
    /// The table's build steps that the constructor names before and after the existing ones
    /// (background, network mark, table info, chips, side pots, dealer button, the panels and the
    /// gesture hints, the message subscriptions), and the handlers of the view model's seat,
    /// reserve, card and table-wide commands. GameTableHandVisualizer builds the same table for
    /// the replayer; the layout follows it.
    /// </summary>
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Set while the player works in a menu or popup of the table; CloseMenuControl clears it.
        /// </summary>
        bool IsUserAction;
        /// <summary>
        /// A KYC popup shown over the table; no table path opens one, CloseMenuControl closes it
        /// when there is one.
        /// </summary>
        dynamic ObjshowKycPopup;

        #region Build steps
        /// <summary>
        /// The game type flags from the row's GameID (tournament ids 8 to 11); the later steps
        /// read them.
        /// </summary>
        public void SetGameType()
        {
            // The id goes through Convert.ToString, so a numeric or a string GameID matches the
            // same cases. An id not listed sets no flag. For example, "14" sets both IsRITTable
            // and IsOmahaTable, and "8" sets IsTourney and IsTexasTourney. Flags are only ever set
            // here, never reset.
            switch (Convert.ToString(objTable.GameID))
            {
                case "2":
                case "3":
                    IsOmahaTable = true;
                    break;
                case "14":
                    // The chained assignment sets both flags to true: run-it-twice on a four-card
                    // Omaha table.
                    IsRITTable = IsOmahaTable = true;
                    break;
                case "13": //ProRIT
                    IsRITTable = true;
                    break;
                case "8":
                case "9":
                    IsTourney = IsTexasTourney = true;
                    break;
                case "10":
                case "11":
                    IsTourney = IsOmahaTourney = true;
                    break;
                case "18":  //5 card omaha
                case "21":  //Courchevel
                    IsOmahaTable5 = true;
                    break;
                case "19":  //5 card omaha RIT
                    IsRITTable = IsOmahaTable5 = true;
                    break;
                case "23":  //6 Card Omaha
                    IsOmahaTable6 = true;
                    break;
                case "24":
                    IsRITTable = IsOmahaTable6 = true;
                    break;
                case "25":  //7 Card Omaha
                    IsOmahaTable7 = true;
                    break;
                case "26":
                    IsOmahaTable7 = IsRITTable = true;
                    break;
            }
            // A ring row carries IsAnonymous; a tournament row has no such member.
            if (!IsTourney)
                IsAnonymous = Convert.ToBoolean(objTable.IsAnonymous);
        }

        /// <summary>
        /// Creates MainGridLayout (92:8 rows: the table, the action row) and the background image
        /// bound to the view model's TableBackground.
        /// </summary>
        public void TableBackground()
        {
            // MainGridLayout is created here, and AddToTable dereferences it. TableBackground must
            // therefore run before any other build step adds a view.
            MainGridLayout = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            // The two star rows split the height 92:8. On an 800-unit-high page that is 736 and
            // 64. AddToTable makes every view span both rows, so the split only affects a view
            // placed in a single row.
            MainGridLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(92, GridUnitType.Star) });
            MainGridLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            // One star column takes the full width.
            MainGridLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            // Aspect.Fill stretches the image over the whole page, ignoring its aspect ratio.
            TableBackgroundImage = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.Fill,
            };
            // The string format adds ".png" to the TableBackground value, so "green" becomes
            // "green.png". The path resolves against the page's BindingContext.
            TableBackgroundImage.SetBinding(Image.SourceProperty, new Binding("TableBackground", BindingMode.Default, null, null, "{0}.png"));
            // Added first, so it stays under every view added later.
            AddToTable(TableBackgroundImage);
        }

        /// <summary>
        /// The connection mark (the keep-alive count), and the two hidden views of a lost
        /// connection: the "no internet" strip and the close-table notice.
        /// </summary>
        public void NetworkControl()
        {
            // Pinned to the top-right corner, then moved 5 scaled units left and 45 down.
            // Math.Round keeps one decimal, so with DisplayScaleX 1.5 the X offset is -7.5.
            networkCNTRL = new KeepAliveCtrGrid
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                TranslationX = -Math.Round(App.DisplayScaleX * 5, 1),
                TranslationY = Math.Round(App.DisplayScaleY * 45, 1)
            };
            AddToTable(networkCNTRL);

            // Starts hidden, and nothing in this step shows it.
            NoInterNetConnectionView = new NoInternetView { IsVisible = false, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Start };
            AddToTable(NoInterNetConnectionView);
        }

        /// <summary>
        /// The table's name, blinds, hand number, the player's rank and level time (tournament)
        /// and the player's name, bound to the view model.
        /// </summary>
        public void TableInfo()
        {
            // The only info label aligned to the top-left. With Start alignment its 40 offset
            // counts from the top edge, while the centred labels count their offsets from the
            // middle of the page.
            lblMyRank = InfoLabel(Color.White, 0.8, 40, LayoutOptions.Start, LayoutOptions.Start);
            lblMyRank.TranslationX = 15;
            lblMyRank.SetBinding(Label.TextProperty, "MyRank");
            AddToTable(lblMyRank);

            // The table name, blinds, hand number and rebuy labels sit 10 scaled units apart below
            // the centre, at 35, 45, 55 and 65, all at opacity 0.3.
            lblTableName = InfoLabel(Color.White, 0.3, 35);
            lblTableName.SetBinding(Label.TextProperty, "TableNameId");
            AddToTable(lblTableName);

            lblBlinds = InfoLabel(Color.White, 0.3, 45);
            lblBlinds.SetBinding(Label.TextProperty, new Binding("Blinds", BindingMode.Default, null, null, "Blinds:{0}"));
            AddToTable(lblBlinds);

            lblHandnumber = InfoLabel(Color.White, 0.3, 55);
            lblHandnumber.SetBinding(Label.TextProperty, new Binding("HandNumber", BindingMode.Default, null, null, "Hand Number : {0}"));
            AddToTable(lblHandnumber);

            // Shares y 65 with PlayerName on ring tables. It is only visible for tournaments, and
            // there PlayerName moves down to 95.
            lblRebuy = InfoLabel(Color.White, 0.3, 65);
            lblRebuy.SetBinding(Label.TextProperty, new Binding("RebuyCount", BindingMode.Default, null, null, "Rebuy : {0}"));
            lblRebuy.IsVisible = IsTourney;
            AddToTable(lblRebuy);

            // Created with empty text and not added to the grid in this step, so it does not
            // appear.
            lblGPS = InfoLabel(Color.White, 0.3, 65);
            lblGPS.Text = "";

            // Yellow and brighter (0.4) than the other info lines. Its text is the view model's
            // LevelTime string, shown only at tournaments.
            LevelTime = InfoLabel(Color.Yellow, 0.4, 75);
            LevelTime.SetBinding(Label.TextProperty, "LevelTime");
            LevelTime.IsVisible = IsTourney;
            AddToTable(LevelTime);

            // At a tournament the name drops to 95 to clear the rebuy (65) and level time (75)
            // lines. At a ring table it takes 65.
            PlayerName = InfoLabel(Color.White, 0.4, IsTourney ? 95 : 65);
            // The binding's Source is the app's user view model, so this label reads UserEmail
            // there instead of the page's BindingContext.
            PlayerName.SetBinding(Label.TextProperty, new Binding("UserEmail", BindingMode.Default, null, null, null) { Source = App.objMainUserViewModel });
            AddToTable(PlayerName);
        }

        /// <summary>
        /// The seats' bet stacks, the main pot and its amount.
        /// </summary>
        public void PlayerChips()
        {
            MainPot = NewChip();
            // A y of -40 puts the pot amount above the centre, under the side-pot row.
            lblMainPot = InfoLabel(Color.White, 1, -40);
            lblMainPot.SetBinding(Label.TextProperty, new Binding("PotValue", BindingMode.Default, null, null, "Pot : {0}"));
            // A second binding on the same PotValue drives IsVisible through the converter. A pot
            // of 0 hides the label; 12.5 shows it.
            lblMainPot.SetBinding(Label.IsVisibleProperty, new Binding("PotValue", BindingMode.Default, new PotVisibleConverter()));
            AddToTable(lblMainPot);
            // The ten bet stacks are created hidden at the centre. Unlike the side pots, this step
            // sets no DefaultX/DefaultY for them, and ClearTable and CollectAllChipsToPot send the
            // chips back to those defaults.
            PlayerChip1 = NewChip(); PlayerChip2 = NewChip(); PlayerChip3 = NewChip(); PlayerChip4 = NewChip(); PlayerChip5 = NewChip();
            PlayerChip6 = NewChip(); PlayerChip7 = NewChip(); PlayerChip8 = NewChip(); PlayerChip9 = NewChip(); PlayerChip10 = NewChip();
        }

        /// <summary>
        /// The nine side pots, side by side above the main pot.
        /// </summary>
        public void PlayerSidePots()
        {
            SidePot1 = NewChip(); SidePot2 = NewChip(); SidePot3 = NewChip(); SidePot4 = NewChip(); SidePot5 = NewChip();
            SidePot6 = NewChip(); SidePot7 = NewChip(); SidePot8 = NewChip(); SidePot9 = NewChip();
            // The array is in pot order, so index i holds SidePot(i+1).
            CSTImageChip[] pots = { SidePot1, SidePot2, SidePot3, SidePot4, SidePot5, SidePot6, SidePot7, SidePot8, SidePot9 };
            for (int i = 0; i < pots.Length; i++)
            {
                // (i - 4) * 35 centres the row on the middle pot. With scale 1, i=0 gives -140,
                // i=4 gives 0 and i=8 gives 140. DefaultX is set at the same time so that
                // ClearTable and OnSidePotMoved can put a pot back after an animation moves it.
                pots[i].DefaultX = pots[i].TranslationX = Math.Round(App.DisplayScaleX * (i - 4) * 35, 1);
                // All nine pots sit 70 scaled units above the centre, above the pot label at -40.
                pots[i].DefaultY = pots[i].TranslationY = -Math.Round(App.DisplayScaleY * 70, 1);
            }
        }

        /// <summary>
        /// A 20x20 image that stays hidden until a DEALERBTN command shows it. SetDealerChip moves
        /// it to a seat.
        /// </summary>
        public void DealerButton()
        {
            DealerBtn = new Image { Source = "dealer.png", HeightRequest = 20, WidthRequest = 20, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, IsVisible = false };
            AddToTable(DealerBtn);
        }

        /// <summary>
        /// The bottom panels: the slide-up settings panel over a dimmed background, the slider
        /// menu, the table's notice box and the tournament views (rebuy/add-on, deal, winner, and
        /// the close-table notice of a lost connection).
        /// </summary>
        public void GameTablePanel()
        {
            // PlayerPrePlayButton must already exist when this runs. Running this step twice would
            // subscribe the handler twice, and one click would then send two actions.
            PlayerPrePlayButton.OnButtonClickEvent += PlayerPrePlayButton_OnButtonClickEvent;

            // The dimming box is added before slideUp, so it lies under the panel. A tap on it
            // calls OnBottomMenuBGTapped.
            BottomMenuBG = new BoxView { BackgroundColor = Color.Black, Opacity = 0.4, IsVisible = false };
            BottomMenuBG.GestureRecognizers.Add(BottomMenuBGRecognizer);
            BottomMenuBGRecognizer.Tapped += (sender, e) => OnBottomMenuBGTapped();
            AddToTable(BottomMenuBG);

            // End alignment anchors the panel to the bottom of the page. It stays hidden until
            // ShowBottomMenuAnimation(true).
            slideUp = new CSTGameTableSlideUpPanel { IsVisible = false, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.End };
            AddToTable(slideUp);

            // The menu runs down the left edge at full height and reports its clicks to
            // PlayerMenuControl_OnClicked.
            PlayerMenuControl = new CSTGameTableMenuControl { IsVisible = false, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.FillAndExpand };
            PlayerMenuControl.OnClicked += PlayerMenuControl_OnClicked;
            AddToTable(PlayerMenuControl);

            // Centred, 60 scaled units down from the top. Unlike the panels, it is not created
            // hidden.
            TableNotifier = new CSTNotificationBox { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Start, TranslationY = Math.Round(App.DisplayScaleY * 60, 1) };
            AddToTable(TableNotifier);

            // These three views are only created at tournaments. At a ring table
            // TourneyAddOnRebuy, TourneyDealView and ObjTourneyWinnerPanel are never assigned, so
            // code that reaches them has to depend on IsTourney.
            if (IsTourney)
            {
                TourneyAddOnRebuy = new TourneyAddOnRebuyView { IsVisible = false };
                // The tournament popups and the close-table view all send their commands to
                // All_PopupCommand.
                TourneyAddOnRebuy.PopupCommand += (obj) => All_PopupCommand(obj);
                AddToTable(TourneyAddOnRebuy);
                TourneyDealView = new TourneyDealDetailsView { IsVisible = false };
                TourneyDealView.PopupCommand += (obj) => All_PopupCommand(obj);
                AddToTable(TourneyDealView);
                ObjTourneyWinnerPanel = new TournamentWinnerView { IsVisible = false };
                AddToTable(ObjTourneyWinnerPanel);
            }

            // Created for every table type, unlike the tournament views above.
            ObjCloseGameTableView = new CloseGameTableView { IsVisible = false };
            ObjCloseGameTableView.PopupCommand += (obj) => All_PopupCommand(obj);
            AddToTable(ObjCloseGameTableView);
        }

        /// <summary>
        /// The gesture hints shown on a first visit (swipe up for the settings panel, scroll for
        /// the tables); once shown, the setting keeps them off.
        /// </summary>
        public void ScreenGesturesPanels()
        {
            // Each icon sits 30 scaled units above its label. The swipe-up pair is below the
            // centre (100, 130) and the scroll pair above it (-130, -100).
            IconSwipeUpGesture = new Image { Source = "Navigator_SwipeUp.png", WidthRequest = 40, HeightRequest = 40, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationY = Math.Round(App.DisplayScaleY * 100, 1) };
            LblSwipeUpGesture = new NativeControls.NativeLabel { Text = "Swipe up for table settings", TextColor = Color.White, FontSize = 12, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationY = Math.Round(App.DisplayScaleY * 130, 1) };
            IconScrollGesture = new Image { Source = "Navigator_DragDown.png", WidthRequest = 40, HeightRequest = 40, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationY = -Math.Round(App.DisplayScaleY * 130, 1) };
            LblScrollGesture = new NativeControls.NativeLabel { Text = "Swipe between your tables", TextColor = Color.White, FontSize = 12, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationY = -Math.Round(App.DisplayScaleY * 100, 1) };
            AddToTable(IconSwipeUpGesture);
            AddToTable(LblSwipeUpGesture);
            AddToTable(IconScrollGesture);
            AddToTable(LblScrollGesture);
            // The setting is cleared when the hints are added, not when the timer ends. A page
            // closed within the six seconds still counts as having shown them.
            SettingsImplementationChanges.IsShowGameTableGestures = false;
            // The hints go after a few seconds.
            Device.StartTimer(TimeSpan.FromSeconds(6), () =>
            {
                // One assignment hides all four views. Returning false stops Device.StartTimer, so
                // the callback runs once.
                IconSwipeUpGesture.IsVisible = LblSwipeUpGesture.IsVisible = IconScrollGesture.IsVisible = LblScrollGesture.IsVisible = false;
                return false;
            });
        }

        /// <summary>
        /// The app's messages the table answers: the theme chosen in the settings, a player's
        /// colour note, and a close from the Active tables tab (keyed like RefererID).
        /// </summary>
        public void SubscribeMessages()
        {
            // All three subscriptions use this page as subscriber. A theme change reapplies the
            // table theme first, then the face-card theme.
            MessagingCenter.Subscribe<App>(this, "ChangeTableTheme", (sender) =>
            {
                SetTableTheme();
                SetFaceCardTheme();
            });
            MessagingCenter.Subscribe<App, string[]>(this, "SetPlayerNoteColor", (sender, ObjColorData) => SetColorCode(ObjColorData));
            // Every open table receives this message. Only the page whose RefererID equals the id
            // exactly closes, and it closes through OnExitTable(true).
            MessagingCenter.Subscribe<App, string>(this, "CloseTableFromActiveList", (sender, TableId) =>
            {
                if (TableId == RefererID)
                    OnExitTable(true);
            });
        }

        /// <summary>
        /// Every view gets row 0 with span 2 and column 0. All children share one cell, their draw
        /// order is the order they were added, and their layout comes from alignment plus
        /// translation.
        /// </summary>
        void AddToTable(View view)
        {
            Grid.SetRow(view, 0);
            Grid.SetRowSpan(view, 2);
            Grid.SetColumn(view, 0);
            MainGridLayout.Children.Add(view);
        }

        /// <summary>
        /// The chip joins the grid hidden and centred. The caller keeps the returned reference to
        /// position and fill it.
        /// </summary>
        CSTImageChip NewChip()
        {
            var objChip = new CSTImageChip { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, IsVisible = false };
            AddToTable(objChip);
            return objChip;
        }

        /// <summary>
        /// y is multiplied by DisplayScaleY and rounded to one decimal; y=45 at scale 1.2 gives
        /// 54.0. Alignments left null default to Center.
        /// </summary>
        Label InfoLabel(Color color, double opacity, double y, LayoutOptions? horizontal = null, LayoutOptions? vertical = null)
        {
            return new Label
            {
                HorizontalOptions = horizontal ?? LayoutOptions.Center,
                VerticalOptions = vertical ?? LayoutOptions.Center,
                TextColor = color,
                Opacity = opacity,
                FontSize = 12,
                TranslationY = Math.Round(App.DisplayScaleY * y, 1)
            };
        }

        /// <summary>
        /// The pot's amount shows while there is a pot.
        /// </summary>
        class PotVisibleConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return System.Convert.ToDouble(value) > 0;
            }

            /// <summary>
            /// The binding is one-way, so the target never writes back.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
        #endregion

        #region Seats and reservations
        /// <summary>
        /// OK: the seats of the table's size take their places (PlayerPositionArray holds them in
        /// slot order, slot 1 at the bottom); the free ones offer "Seat Here", the others hide.
        /// </summary>
        private void OnOpenPlayerSeatControlAction()
        {
            try
            {
                // Maxplayers sets the slots. For example, 6 gives PlayerPositionArray 1..6 and
                // hides seats 7 to 10.
                int Maxplayers = Convert.ToInt32(objGameTablesViewModel.Maxplayers);
                PlayerPositionArray = Enumerable.Range(1, Maxplayers).ToList();
                // Seat states are view properties, so the loop runs on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    for (int seat = 1; seat <= 10; seat++)
                    {
                        var objSeat = GetSeatControl(seat);
                        // A seat past the table's size hides. A seat within range only changes if
                        // it is hidden, so a SEATED or RESERVED seat keeps its state.
                        if (seat > Maxplayers)
                            objSeat.PlayerControlState = PlayerState.HIDE;
                        else if (objSeat.PlayerControlState == PlayerState.HIDE)
                            objSeat.PlayerControlState = PlayerState.AVIALABLETOSEAT;
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnOpenPlayerSeatControlAction " + ex.Message);
            }
        }

        /// <summary>
        /// RESERVED: [1] the reserved seats, [2] who holds them.
        /// </summary>
        private void OnReserveAction(string[] Seats, string Email)
        {
            // Email is not read. Every listed seat is marked reserved, whoever holds it.
            OnMarkReserveAction(Seats);
        }

        private void OnMarkReserveAction(string[] Seats)
        {
            try
            {
                // Blank entries are skipped. A non-numeric entry throws in Convert.ToInt32; the
                // catch logs it, and the seats listed after it stay unmarked.
                foreach (string seat in Seats.Where(s => !string.IsNullOrWhiteSpace(s)))
                {
                    OnSetReserveUnReserveAction(Convert.ToInt32(seat), true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnMarkReserveAction " + ex.Message);
            }
        }

        /// <summary>
        /// A free seat held while its player chooses the buy-in shows "Reserved"; released, it is
        /// free again.
        /// </summary>
        private void OnSetReserveUnReserveAction(int SeatNo, bool IsReserve)
        {
            try
            {
                // The player's own held seat released (credit form closed): a seat may be
                // chosen again.
                if (!IsReserve && objGameTablesViewModel.SeatNoForReserve == SeatNo)
                    objGameTablesViewModel.SeatNoForReserve = -1;
                // SeatNoForReserve is reset on the calling thread before the seat's view changes
                // on the main thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var objSeat = GetSeatControl(SeatNo);
                    // Numbers outside 1..10 give no control and are ignored.
                    if (objSeat == null)
                        return;
                    // A seated player's seat never shows Reserved. A release only changes a seat
                    // that shows Reserved, so a seat taken in the meantime stays SEATED.
                    if (IsReserve && objSeat.PlayerControlState != PlayerState.SEATED)
                        objSeat.PlayerControlState = PlayerState.RESERVED;
                    else if (!IsReserve && objSeat.PlayerControlState == PlayerState.RESERVED)
                        objSeat.PlayerControlState = PlayerState.AVIALABLETOSEAT;
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnSetReserveUnReserveAction " + ex.Message);
            }
        }

        /// <summary>
        /// The seat control of a seat (1 to 10), null for any other.
        /// </summary>
        private CSTPlayerControl GetSeatControl(int SeatPosition)
        {
            // The cases are MyPosition's integer values, so which control a number returns depends
            // on how that enum is numbered.
            switch (SeatPosition)
            {
                case (int)MyPosition.P1: return Player1;
                case (int)MyPosition.P2: return Player2;
                case (int)MyPosition.P3: return Player3;
                case (int)MyPosition.P4: return Player4;
                case (int)MyPosition.P5: return Player5;
                case (int)MyPosition.P6: return Player6;
                case (int)MyPosition.P7: return Player7;
                case (int)MyPosition.P8: return Player8;
                case (int)MyPosition.P9: return Player9;
                case (int)MyPosition.P10: return Player10;
                default: return null;
            }
        }
        #endregion

        #region Hand: cards, chips, pots
        CSTImageChip[] AllPlayerChips()
        {
            // Builds a new array on each call, in seat order, so seat n is at index n-1.
            return new[] { PlayerChip1, PlayerChip2, PlayerChip3, PlayerChip4, PlayerChip5, PlayerChip6, PlayerChip7, PlayerChip8, PlayerChip9, PlayerChip10 };
        }

        CSTImageChip[] AllSidePots()
        {
            // Side pot n is at index n-1.
            return new[] { SidePot1, SidePot2, SidePot3, SidePot4, SidePot5, SidePot6, SidePot7, SidePot8, SidePot9 };
        }

        /// <summary>
        /// PLAYERCARDS: [1] hand, [2..] "seat&amp;card&amp;card..." (own cards face up, -2 a card
        /// face down). The cards are dealt round the table one card at a time; the own cards go
        /// to the hand's record.
        /// </summary>
        private void OnSetPlayerCardsAnimationAction(string[] objCommand)
        {
            // The whole deal runs on the main thread. The awaits between rounds keep the UI
            // responsive, and the try inside the async lambda catches errors from every round.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Only entries that contain '&' are seat entries, so the command name and the
                    // hand number in [1] are left out.
                    var seatCards = objCommand.Where(c => c.Contains('&')).ToList();
                    // cardCount is the largest number of cards any seat holds. "3&12&40" and
                    // "5&-2&-2" give 2; an Omaha entry "3&1&2&3&4" gives 4. With no seat entries
                    // it is 0 and no round runs.
                    int cardCount = seatCards.Count == 0 ? 0 : seatCards.Max(c => c.Split('&').Length - 1);
                    // Each round is awaited, so card 1 reaches every seat before card 2 starts.
                    for (int cardIndex = 1; cardIndex <= cardCount; cardIndex++)
                    {
                        await RunCardAniationNew(objCommand.ToList(), cardIndex);
                    }
                    // The player's own entry is found by comparing the seat before the first '&'
                    // with MySeatNo as text. A player who is only watching has no matching entry,
                    // so no record starts.
                    string mine = seatCards.FirstOrDefault(c => c.Split('&')[0] == objGameTablesViewModel.MySeatNo.ToString());
                    if (mine != null)
                    {
                        // The record takes the HandNum known now. A THISHAND command arriving
                        // later updates the number on this record.
                        CurrentHandDeatials = new LastHandDetailsList { HandNumber = HandNum, PlayerName = App.objMainUserViewModel.UserEmail };
                        await RunCardAniation(mine.Split('&'));
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error GameTable - OnSetPlayerCardsAnimationAction " + ex.Message + ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// VIEWCHIPS: a seat's bet on this street.
        /// </summary>
        private void OnSetPlayerChipsAction(int seatNo, double ChipValue)
        {
            // The bet stack is a view, so the update is queued on the main thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Seats outside 1..10 are ignored without logging.
                    if (seatNo >= 1 && seatNo <= 10)
                        AllPlayerChips()[seatNo - 1].PlayerChipValue = ChipValue;
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error GameTable -  OnSetPlayerChipsAction " + ex.Message + ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// A new hand (or a refund): bets, pots, board and the seats' cards go.
        /// </summary>
        private void OnSetClearTableAction()
        {
            // While IsClearTableWithAnimation is true, every plain clear does nothing, including
            // the one CLEARTABLE runs.
            if (objGameTablesViewModel.IsClearTableWithAnimation)
                return;
            ClearTable();
        }

        /// <summary>
        /// CLEARINSTANCE: the same, the next clear waits for the new hand's cards.
        /// </summary>
        private void OnSetClearTableActionWithAnimation()
        {
            // The flag is set before the clear is queued, so a CLEARTABLE that arrives meanwhile
            // skips its own clear.
            objGameTablesViewModel.IsClearTableWithAnimation = true;
            ClearTable();
        }

        void ClearTable()
        {
            // The reset is a single main-thread block. If any step throws, the catch logs it once
            // and the steps after it are not done.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    foreach (var chip in AllPlayerChips())
                    {
                        // Chips go back to DefaultX/DefaultY in case a collect animation left them
                        // partway.
                        chip.PlayerChipValue = 0;
                        chip.TranslationX = chip.DefaultX;
                        chip.TranslationY = chip.DefaultY;
                    }
                    objGameTablesViewModel.PotValue = 0;
                    objGameTablesViewModel.IsPlayerChipsVisible = false;
                    objGameTablesViewModel.IsPreFlopTable = true;
                    MainPot.PlayerChipValue = 0;
                    // ObjMainPot is zeroed as well, so the next collection cannot show the last
                    // hand's pot.
                    ObjMainPot = 0;
                    ActionButtons = string.Empty;
                    moveSidePotArray.Clear();
                    sidePotArray.Clear();
                    // Unlike the other collections, splitPotList is cleared here with no null
                    // check.
                    splitPotList.Clear();
                    SplitPotCount = 0;
                    foreach (var pot in AllSidePots())
                    {
                        pot.PlayerChipValue = 0;
                        pot.TranslationX = pot.DefaultX;
                        pot.TranslationY = pot.DefaultY;
                    }
                    // The null-conditional call skips run-it-twice cards that were never created.
                    foreach (var card in new[] { TableCard1, TableCard2, TableCard3, TableCard4, TableCard5, TableRITCard1, TableRITCard2, TableRITCard3, TableRITCard4, TableRITCard5 })
                        card?.SetCardValue(GameCardValues.CLEARIMAGE); // the second board exists at run-it-twice tables only
                    // The board-reveal flags are reset so the next hand opens its board from the
                    // start.
                    OpenCardGroup1 = OpenCardGroup2 = OpenRITCardGroup1 = OpenRITCardGroup2 = FirstBoardChecked = false;
                    objBaseGameTable?.NotifyPlayerControl(0, "HIDECARDS", new string[] { "HIDECARDS" });
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error GameTable -  ClearTable " + ex.Message + ex.StackTrace);
                }
            });
        }

        /// <summary>
        /// The street's bets slide into the newest pot; then the pots show their amounts.
        /// </summary>
        private async Task CollectAllChipsToPot()
        {
            try
            {
                // The pot sound plays only when bets are showing, so a collect with nothing on the
                // table is silent.
                if (objGameTablesViewModel.IsPlayerChipsVisible)
                    await PlayGameTableSound("Pot");
                // The count of keys, not the largest key, picks the target. Keys {0,1,2} give 2,
                // which is SidePot2. With 0 or 1 keys, or with 11 keys (10 is out of range), the
                // target is MainPot.
                int newest = sidePotArray.Keys.Count - 1;
                View target = newest >= 1 && newest <= 9 ? (View)AllSidePots()[newest - 1] : MainPot;
                // The target's position is read once, before the animations start, so all chips
                // fly to where the pot is now.
                double x = target.TranslationX, y = target.TranslationY;
                Device.BeginInvokeOnMainThread(() =>
                {
                    foreach (var chip in AllPlayerChips())
                    {
                        var objChip = chip;
                        objChip.Animate("CollectX", v => objChip.TranslationX = v, objChip.TranslationX, x, 16, 500, Easing.CubicOut);
                        // The Y animation's finished callback empties the chip and puts it back. X
                        // runs for the same 500 ms, so both end together.
                        objChip.Animate("CollectY", v => objChip.TranslationY = v, objChip.TranslationY, y, 16, 500, Easing.CubicOut, (v, d) =>
                        {
                            objChip.PlayerChipValue = 0;
                            objChip.TranslationX = objChip.DefaultX;
                            objChip.TranslationY = objChip.DefaultY;
                        });
                    }
                });
                // The 600 ms wait lets the 500 ms slides finish before the pots show their
                // amounts.
                await Task.Delay(600);
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (sidePotArray.Keys.Count > 0)
                    {
                        // Key 0 stands for the main pot. It shows ObjMainPot, not sidePotArray[0].
                        if (sidePotArray.ContainsKey(0))
                            MainPot.PlayerChipValue = ObjMainPot;
                        // Pot n shows sidePotArray[n]. Keys above 9 are not shown.
                        for (int pot = 1; pot <= 9; pot++)
                        {
                            if (sidePotArray.ContainsKey(pot))
                                AllSidePots()[pot - 1].PlayerChipValue = sidePotArray[pot];
                        }
                    }
                    else
                    {
                        MainPot.PlayerChipValue = ObjMainPot;
                    }
                });
                // Set right after the first main-thread block is queued, which can be before that
                // block runs.
                objGameTablesViewModel.IsPlayerChipsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - CollectAllChipsToPot " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// pot 1 to 9 maps to index pot-1. The change is queued on the main thread.
        /// </summary>
        void HideSidePot(int pot)
        {
            Device.BeginInvokeOnMainThread(() => AllSidePots()[pot - 1].PlayerChipValue = 0);
        }
        /// <summary>
        /// Each of these nine wrappers fits a one-double callback. It ignores the value and empties
        /// its fixed side pot.
        /// </summary>
        void HideSidePot1(double v) { HideSidePot(1); }
        void HideSidePot2(double v) { HideSidePot(2); }
        void HideSidePot3(double v) { HideSidePot(3); }
        void HideSidePot4(double v) { HideSidePot(4); }
        void HideSidePot5(double v) { HideSidePot(5); }
        void HideSidePot6(double v) { HideSidePot(6); }
        void HideSidePot7(double v) { HideSidePot(7); }
        void HideSidePot8(double v) { HideSidePot(8); }
        void HideSidePot9(double v) { HideSidePot(9); }

        /// <summary>
        /// The side pots reached their winners: they go back to their places.
        /// </summary>
        void OnSidePotMoved(double v, bool cancelled)
        {
            // Every side pot is reset, not only the ones that moved, and then the move map is
            // emptied.
            foreach (var pot in AllSidePots())
            {
                pot.PlayerChipValue = 0;
                pot.TranslationX = pot.DefaultX;
                pot.TranslationY = pot.DefaultY;
            }
            moveSidePotArray.Clear();
        }

        /// <summary>
        /// The own hole cards on the table's tab.
        /// </summary>
        private void SetTopCard(string[] playerCard)
        {
            try
            {
                // [0] is the seat. [1] and [2] are the first two cards; other cards in the entry
                // are not read. A one-card entry leaves PlayerCard2 as it was.
                ObjPlayerCards.PlayerCard1 = ModCommon.GetMultiTabCard(Convert.ToInt32(playerCard[1]));
                if (playerCard.Length > 2)
                    ObjPlayerCards.PlayerCard2 = ModCommon.GetMultiTabCard(Convert.ToInt32(playerCard[2]));
                // Sent with the running App as sender so that a subscriber to ChangeTopHeader
                // redraws the header.
                MessagingCenter.Send((App)Application.Current, "ChangeTopHeader");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - SetTopCard " + ex.Message);
            }
        }
        #endregion

        #region Table-wide commands, the turn and the cards of all seats
        /// <summary>
        /// The view model's table-wide commands (the fields as the stand-in dealer and the
        /// replayer read them).
        /// </summary>
        private Task ObjBaseGameTableAllCommandAction_UpdatePlayerControl(CmdEventArgs e)
        {
            // Each case reads fixed positions of cmdArray. A short array throws; the catch logs
            // the error with the command name, and the rest of that case is skipped.
            string[] cmdArray = e.objCommandDetails;
            try
            {
                switch (e.command)
                {
                    case "SEATAVAILABLE":
                        // Only the current user matches, comparing the e-mail trimmed and
                        // case-insensitive, and only while seat [2] is still free. A seat reserved
                        // in between opens no popup.
                        if (App.objMainUserViewModel.UserEmail.ToUpper() == cmdArray[1].Trim().ToUpper()
                            && GetSeatControl(Convert.ToInt32(cmdArray[2]))?.PlayerControlState == PlayerState.AVIALABLETOSEAT)
                        {
                            Device.BeginInvokeOnMainThread(async () => await OnOpenCustomCreditPopup());
                        }
                        break;
                    case "DEALERBTN":
                        Device.BeginInvokeOnMainThread(() => DealerBtn.IsVisible = true);
                        // The button is shown on the main thread, but SetDealerChip runs on the
                        // calling thread with seat [1].
                        SetDealerChip(Convert.ToInt32(cmdArray[1]));
                        break;
                    case "POSTSMALLBLIND":
                        // The small blind command carries the dealer seat in [4].
                        SetDealerChip(Convert.ToInt32(cmdArray[4]));
                        break;
                    case "SPLIPLAYERCHIP":
                        // The count goes up on every command, but a repeated seat key overwrites
                        // its list entry. After two splits for seat 3, SplitPotCount is 2 and the
                        // list holds one entry.
                        SplitPotCount += 1;
                        // InvariantCulture makes "12.5" parse the same on every device locale.
                        splitPotList[int.Parse(cmdArray[2])] = float.Parse(cmdArray[1], System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "MOVESIDEPOT":
                        // Maps pot [1] to seat [2]. WINNER only moves side pots when this map has
                        // more than one entry.
                        moveSidePotArray[int.Parse(cmdArray[1])] = Convert.ToInt32(cmdArray[2]);
                        break;
                    case "SIDEPOT":
                        // Key 0 is the main pot and keys 1 to 9 are the side pots.
                        // CollectAllChipsToPot and POTAMT read this map.
                        sidePotArray[int.Parse(cmdArray[1])] = float.Parse(cmdArray[2], System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "MESSAGECST":
                        // A toast appears only while the table is open, this table's tab is active
                        // and popups are not disabled.
                        if (ModCommon.IsGameTableOpen && objGameTablesViewModel.IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                            CustomToast.ShortMessage(cmdArray[1]);
                        break;
                    case "MAINCREDIT":
                        // The buy-in limits: [2] is the minimum, [3] the maximum and [4] the
                        // player's credit.
                        ObjCreditData.Min_Limit = Convert.ToDouble(cmdArray[2], System.Globalization.CultureInfo.InvariantCulture);
                        ObjCreditData.Max_Limit = Convert.ToDouble(cmdArray[3], System.Globalization.CultureInfo.InvariantCulture);
                        ObjCreditData.Credit = Convert.ToDouble(cmdArray[4], System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "TABLEINFOPLAYER":
                        // The stats' rows: name, buy-in and stack of each seat.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            tablePlayerList.Clear();
                            // Reads triples from index 1. Seven entries give i=1 and i=4, so two
                            // rows; an incomplete triple at the end is dropped.
                            for (int i = 1; i + 2 < cmdArray.Length; i += 3)
                                tablePlayerList.Add(new TableResult { PlayerName = cmdArray[i], BuyIn = Convert.ToDouble(cmdArray[i + 1], System.Globalization.CultureInfo.InvariantCulture), Stack = Convert.ToDouble(cmdArray[i + 2], System.Globalization.CultureInfo.InvariantCulture) });
                        });
                        break;
                    case "TABLEINFOWATCHER":
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            tableWatcherList.Clear();
                            // Every entry after the command name is one watcher's name.
                            foreach (string name in cmdArray.Skip(1))
                                tableWatcherList.Add(new TableResult { PlayerName = name });
                        });
                        break;
                    case "CLOSETABLE":
                        Device.BeginInvokeOnMainThread(() => OnExitTable(true));
                        break;
                    case "EMOJI":
                        // When [2] equals [4], the seat control of seat [2] shows the emoji.
                        // Otherwise PlayOtherPlayerEmoji animates it on the main thread.
                        if (cmdArray[2] == cmdArray[4])
                            objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                        else
                            Device.BeginInvokeOnMainThread(async () => await PlayOtherPlayerEmoji(cmdArray));
                        break;
                    case "CLEARTABLE":
                        // StoreEndedHand runs before anything is reset, while the hand's data is
                        // still there.
                        StoreEndedHand();
                        PlayerPrePlayButton.PreplayActionType = string.Empty; // a pre-play choice ends with its hand
                        objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "HIDEPREPLAY" });
                        // Seated players send "1" and watchers "0" to the seat controls.
                        objBaseGameTable?.NotifyPlayerControl(0, "CLEARDETAILS", new string[] { objGameTablesViewModel.MySeatNo > 0 ? "1" : "0" });
                        OnSetClearTableAction();
                        break;
                    case "THISHAND":
                        // The number is parsed as Int64. A hand record already open takes the new
                        // number.
                        HandNum = Convert.ToInt64(cmdArray[1]);
                        if (CurrentHandDeatials != null)
                            CurrentHandDeatials.HandNumber = HandNum;
                        break;
                    case "RAKE":
                        currentHandRake = Convert.ToDouble(cmdArray[1], System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "POTCHIP":
                        ObjMainPot = Convert.ToDouble(cmdArray[1], System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    case "POTAMT":
                        // [1] is the pot total. With [1]=150, [3]=40 and [5]=0, PotValue becomes
                        // 110; with [5]=1 it stays 150.
                        double pot = Convert.ToDouble(cmdArray[1], System.Globalization.CultureInfo.InvariantCulture);
                        // [5] below 1: [1] still holds this street's bets ([3]), which are not in
                        // the pot's stack yet.
                        if (Convert.ToInt32(cmdArray[5]) < 1)
                            pot -= Convert.ToDouble(cmdArray[3], System.Globalization.CultureInfo.InvariantCulture);
                        objGameTablesViewModel.PotValue = pot;
                        // With two or more pot entries, the main pot's stack is sidePotArray[0];
                        // otherwise it is the whole pot computed above.
                        ObjMainPot = sidePotArray.Keys.Count > 1 ? sidePotArray[0] : pot;
                        break;
                    case "WINNER":
                        // The bets go into the pot, then the pot (or each split share) to its winner.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // The order is: collect (over 600 ms), an 800 ms pause, side pots to
                            // their winners when more than one is mapped, then the pot to seat
                            // [3].
                            await CollectAllChipsToPot();
                            await Task.Delay(800);
                            if (moveSidePotArray.Count > 1)
                                await MoveSidePotToWinner(moveSidePotArray);
                            MovePotToWinner(Convert.ToInt32(cmdArray[3]));
                        });
                        break;
                    case "CRDCOMBINATION":
                        // SetWinningCards gets the whole array and runs on the main thread.
                        Device.BeginInvokeOnMainThread(() => SetWinningCards(cmdArray));
                        break;
                    case "IS_BACK":
                    case "BACK1":
                        // Both back commands mark seat [1] back. When that seat is the player's
                        // own, isStandup is cleared.
                        objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[1]), "PLAYERBACK", new string[] { "true" });
                        if (objGameTablesViewModel.MySeatNo == Convert.ToInt32(cmdArray[1]))
                            objGameTablesViewModel.isStandup = false;
                        break;
                    case "IS_SITOUT":
                        objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[1]), "PLAYERBACK", new string[] { "false" });
                        // Only a sit-out of the player's own seat runs ONBackStateChanged(true).
                        if (objGameTablesViewModel.MySeatNo == Convert.ToInt32(cmdArray[1])) Device.BeginInvokeOnMainThread(async () => await ONBackStateChanged(true));
                        break;
                    case "RUNITTWICEALLOW":
                        // An offer to run it twice replaces the action panel with the RIT panel;
                        // RUNITTWICECLOSE hides it.
                        Device.BeginInvokeOnMainThread(() => ActionControl.ControlPNLType = GameActionPanel.RITPANEL);
                        break;
                    case "RUNITTWICECLOSE":
                        Device.BeginInvokeOnMainThread(() => ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL);
                        break;
                    case "REBUYCOUNT":
                        // Used and allowed rebuys: "2" and "3" give "2/3".
                        objGameTablesViewModel.RebuyCount = $"{cmdArray[1]}/{cmdArray[2]}";
                        break;
                    case "REBUYPOPUP":
                    case "REBUYFAILED":
                        if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
                            CustomToast.ShortMessage(cmdArray[1]);
                        break;
                    case "REBUYTHRESHOLDDONE":
                        if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
                            CustomToast.LongMessage("Rebuy will be done in next hand.");
                        break;
                    case "REBUYPERIODEXPIRED":
                        if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
                            CustomToast.LongMessage("Rebuy period is over.");
                        break;
                    case "LEVEL":
                        // Blinds and ante: "50", "100", "10" give "50 / 100 (10)".
                        objGameTablesViewModel.Blinds = $"{cmdArray[1]} / {cmdArray[2]} ({cmdArray[3]})";
                        break;
                    case "LEVELTIME":
                    case "ACTIVATEREBUY":
                    case "ADDONCHIPS":
                    case "TOURNAMENTPAYOUT":
                    case "TOURNAMENTFINISHED":
                    case "VISIBLEICM":
                    case "ICMAGREEDCOUNT":
                    case "FINALDEAL":
                        // All tournament commands go on to OnTourneyTableCommand with the command
                        // name and the array.
                        OnTourneyTableCommand(e.command, cmdArray);
                        break;
                    case "MOVEANTE":
                        // The ante total becomes the main pot and is shown on the main thread. The
                        // seats' chips are then collected into it.
                        ObjMainPot = Convert.ToDouble(cmdArray[1], System.Globalization.CultureInfo.InvariantCulture);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            MainPot.PlayerChipValue = ObjMainPot;
                            await CollectAllChipsToPot();
                        });
                        break;
                    case "GEOLOGOUT":
                        if (ModCommon.IsGameTableOpen)
                            CustomToast.ShortMessage("Players in close proximity cannot play at the same table");
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable ObjBaseGameTableAllCommandAction_UpdatePlayerControl CMD = " + e.command + " " + ex.Message + ex.StackTrace);
            }
            // The handler returns at once. Work queued on the main thread runs later, and the
            // caller does not wait for it.
            return Task.CompletedTask;
        }

        /// <summary>
        /// MOVE: the player's own turn shows the action buttons (or plays the pre-play choice).
        /// </summary>
        private async Task ObjGameTablesViewModel_UpdateGameTableMove(CmdEventArgs e)
        {
            try
            {
                // Only the player's own turn is handled, and only when seated (MySeatNo above 0).
                // Other seats' moves are ignored here.
                if (Convert.ToInt32(e.objCommandDetails[1]) == objGameTablesViewModel.MySeatNo && objGameTablesViewModel.MySeatNo > 0)
                {
                    Device.BeginInvokeOnMainThread(async () => await OnActionCMDRecieved(e));
                }
                // Nothing real is awaited here. The caller gets a completed task before
                // OnActionCMDRecieved runs.
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - UpdateGameTableMove " + string.Join(",", e.objCommandDetails) + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// The cards of all seats (PLAYERCARDS) go to the seat controls.
        /// </summary>
        private Task ObjGameTablesViewModel_UpdateGameTable(CmdEventArgs e)
        {
            // The seat, command and details are passed unchanged.
            objBaseGameTable?.NotifyPlayerControl(e.playerSeatNo, e.command, e.objCommandDetails);
            return Task.CompletedTask;
        }
        #endregion

        #region Action row, panels and gestures
        /// <summary>
        /// The action buttons: FOLD, CHECK, CALL, BET and RAISE, each as the FOLD line is
        /// sent (e-mail, table, amount); the amount of a bet or raise is the bet bar's. A fold when
        /// a check is free asks first.
        /// </summary>
        private void OnButtonClickEvent(string ActionType, double ActionValue)
        {
            try
            {
                // A fold when "K" is in the turn's buttons opens the confirmation popup, and
                // nothing is sent. The PopupStack check keeps a double tap from pushing the popup
                // twice.
                if (ActionType == "FOLD" && ActionButtons.Split(',').Contains("K"))
                {
                    if (!Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Contains(ObjFoldCheckPopup))
                        Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjFoldCheckPopup, true);
                    return;
                }
                // IsActionTaken is set before the command is sent.
                IsActionTaken = true;
                // The line is tab-separated: action, e-mail, table id, amount, then a newline. The
                // amount uses invariant culture, as in "BET\tuser\t42\t12.5\n".
                objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("{0}\t{1}\t{2}\t{3}\n", ActionType, App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid, ActionValue.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                // Once the action is sent, the bet bar goes and the swipe that opens the slide-up
                // panel comes back.
                ShowHideBetBar(false);
                AddRemovePanGesture(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - OnButtonClickEvent " + ActionType + " " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Whether the pre-play choice made before the turn applies to the turn's buttons ([2]
        /// F,K,... a check is free; F,L,... a call of the first amount of [16]).
        /// </summary>
        private bool IsPrePlay(string Buttons, string Amounts)
        {
            // ActionButtons is stored first, so the fold check and the CHECKFOLD and CALLANY
            // choices later read this turn's buttons.
            string[] buttons = Buttons.Split(',');
            ActionButtons = Buttons;
            // The first amount when a call ("L") is offered, otherwise 0.
            PrePlayCallValue = buttons.Contains("L") ? Convert.ToDouble(Amounts.Split(',')[0], System.Globalization.CultureInfo.InvariantCulture) : 0;
            // Fold to any bet takes priority over any other choice when a call is needed.
            if (slideUp.IsFoldToAnyBet && buttons.Contains("L"))
                return true;
            double toCall = Convert.ToDouble(Amounts.Split(',')[0], System.Globalization.CultureInfo.InvariantCulture);
            switch (PlayerPrePlayButton.PreplayActionType)
            {
                case "FOLD":
                case "CHECKFOLD":
                    return true;
                case "CHECK":
                    return buttons.Contains("K");
                case "CALL":
                    // Calls only when the amount is unchanged. If the player chose to call 20 and
                    // the turn asks 40, this returns false and the buttons are shown.
                    return buttons.Contains("L") && toCall == PlayerPrePlayButton.PreplayActionValue;
                case "CALLANY":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The call of the turn a pre-play choice answers.
        /// </summary>
        double PrePlayCallValue;

        /// <summary>
        /// The pre-play choice, played when the turn comes, as the turn's action: Check/Fold
        /// checks when a check is free, Call Any calls (or checks), a fold-to-any-bet folds.
        /// </summary>
        private void PlayerPrePlayButton_OnButtonClickEvent(string ActionType, double ActionValue)
        {
            // Reads the buttons IsPrePlay stored for this turn.
            bool checkFree = ActionButtons.Split(',').Contains("K");
            switch (ActionType)
            {
                case "CHECKFOLD":
                    // Checks when a check is free, otherwise folds.
                    OnButtonClickEvent(checkFree ? "CHECK" : "FOLD", 0);
                    break;
                case "CALLANY":
                    // The call sends PrePlayCallValue, the amount this turn asks for.
                    OnButtonClickEvent(checkFree ? "CHECK" : "CALL", PrePlayCallValue);
                    break;
                // An empty choice means fold to any bet, so it folds with amount 0.
                case "":
                    OnButtonClickEvent("FOLD", 0);
                    break;
                default:
                    OnButtonClickEvent(ActionType, ActionValue);
                    break;
            }
        }

        /// <summary>
        /// The seat's own panel goes (sit back and the wait list stay).
        /// </summary>
        private void HideActionControlButtons()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                GameActionPanel panel = ActionControl.ControlPNLType;
                // The sit-back, I-am-back, join-wait-list and wait-rank panels stay; any other
                // panel hides.
                if (panel != GameActionPanel.SITBACKPANEL && panel != GameActionPanel.IAMBACKPANEL && panel != GameActionPanel.JOINWAITLISTPANEL && panel != GameActionPanel.WAITRANKPANEL)
                    ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
            });
        }

        /// <summary>
        /// SHOWMUCK: the show and muck buttons.
        /// </summary>
        private void ShowMuckButtons()
        {
            Device.BeginInvokeOnMainThread(() => ActionControl.ControlPNLType = GameActionPanel.SHOWMUCKPANEL);
        }

        /// <summary>
        /// The slide-up panel with its dimmed background.
        /// </summary>
        private void ShowBottomMenuAnimation(bool IsShow)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                BottomMenuBG.IsVisible = IsShow;
                slideUp.IsVisible = IsShow;
            });
        }

        /// <summary>
        /// The swipe that opens the slide-up panel is off while the player has to act.
        /// </summary>
        private void AddRemovePanGesture(bool IsAdd)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Nothing happens until the swipe recognizer exists.
                if (SwipeUpGeasture == null)
                    return;
                // The Contains check keeps the recognizer from being added twice. Removing a
                // recognizer that is not there changes nothing.
                if (IsAdd && !MainGridLayout.GestureRecognizers.Contains(SwipeUpGeasture))
                    MainGridLayout.GestureRecognizers.Add(SwipeUpGeasture);
                else if (!IsAdd)
                    MainGridLayout.GestureRecognizers.Remove(SwipeUpGeasture);
            });
        }

        /// <summary>
        /// A swipe up opens the seated player's slide-up panel.
        /// </summary>
        private void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e)
        {
            // Only a seated player's upward swipe opens the panel; swipes in other directions are
            // ignored.
            if (e.Direction == SwipeDirection.Up && objGameTablesViewModel.MySeatNo > 0)
                ShowBottomMenuAnimation(true);
        }
        #endregion
    }
}
