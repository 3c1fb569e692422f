/*
 * Builds the table's board and seat views in code and stacks them in one area of MainGridLayout:
 * row 0, spanning two rows, column 0. AddCommunityCards creates five CSTImageFrame board cards
 * with spaced DefaultX values. It also creates five hidden Image views whose source is bound to
 * TableDealCard, and a second row of five frames only when IsRITTable is true. AddPlayerControls
 * builds an inner one-cell grid holding a tab bar and ten hidden seat controls, and routes their
 * events to page handlers. Both methods assign page fields used elsewhere in the partial class,
 * and each call adds new views instead of reusing earlier ones.
 */
using System;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables.SubViews;
using Xamarin.Forms;

namespace TelviVia.Views.GameTables
{
    public partial class GameTable : ContentPage
    {
        #region AddCommunityCards
        /// <summary>
        /// Every view goes into the same MainGridLayout cell and is centered, so only
        /// DefaultX/DefaultY or Translation values separate them. The order of Children.Add decides
        /// which view draws on top. Calling this a second time adds a full second set and repoints
        /// the fields, while the first set stays in the grid.
        /// </summary>
        public void AddCommunityCards()
        {
            // Kept for use elsewhere in the page; it equals the TranslationY given below to each
            // deal image, e.g. DisplayScaleY 2 gives -240.0 for both.
            defualtCardYLocation = Math.Round(App.DisplayScaleY * -120, 1);
            // The board frames get DefaultX of 66, 33, 0, -33 and -66 times DisplayScaleX, rounded
            // to one decimal, so TableCard1 has the most negative value and TableCard5 the most
            // positive. With DisplayScaleX 1.5, TableCard5 gets 99.0 and TableCard4 gets 49.5.
            // DefaultY is -30 for all five and, unlike the other offsets here, is not scaled.
            TableCard5 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = Math.Round(App.DisplayScaleX * 66, 1),
                DefaultY = -30,
            };
            // Row 0 with a span of 2, in column 0, makes the frame cover the same area as every
            // other view this file adds to MainGridLayout.
            Grid.SetRow(TableCard5, 0);
            Grid.SetRowSpan(TableCard5, 2);
            Grid.SetColumn(TableCard5, 0);
            // Frames are added from TableCard5 down to TableCard1, and in Xamarin.Forms a later
            // child draws above an earlier one, so TableCard1 is on top wherever they overlap.
            MainGridLayout.Children.Add(TableCard5);

            TableCard4 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = Math.Round(App.DisplayScaleX * 33, 1),
                DefaultY = -30,
            };
            Grid.SetRow(TableCard4, 0);
            Grid.SetRowSpan(TableCard4, 2);
            Grid.SetColumn(TableCard4, 0);
            MainGridLayout.Children.Add(TableCard4);

            TableCard3 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = 0,
                DefaultY = -30,
            };
            Grid.SetRow(TableCard3, 0);
            Grid.SetRowSpan(TableCard3, 2);
            Grid.SetColumn(TableCard3, 0);
            MainGridLayout.Children.Add(TableCard3);

            TableCard2 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = Math.Round(App.DisplayScaleX * -33, 1),
                DefaultY = -30,
            };
            Grid.SetRow(TableCard2, 0);
            Grid.SetRowSpan(TableCard2, 2);
            Grid.SetColumn(TableCard2, 0);
            MainGridLayout.Children.Add(TableCard2);

            TableCard1 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = Math.Round(App.DisplayScaleX * -66, 1),
                DefaultY = -30,
            };
            Grid.SetRow(TableCard1, 0);
            Grid.SetRowSpan(TableCard1, 2);
            Grid.SetColumn(TableCard1, 0);
            MainGridLayout.Children.Add(TableCard1);


            // Each frame starts holding GameCardValues.CLEARIMAGE, which is what the board shows
            // until other code sets a different value.
            TableCard5?.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard4?.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard3?.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard2?.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard1?.SetCardValue(GameCardValues.CLEARIMAGE);
            #region Add Card Deal
            // The five deal images start fully transparent and measure 30 by 42 units, scaled by
            // DisplayScaleX and DisplayScaleY. They sit at TranslationX 0, with TranslationY equal
            // to defualtCardYLocation. For DisplayScaleX 1.5 and DisplayScaleY 2 that is 45 by 84
            // at Y -240.0. They are added after the board frames, so they draw above them.
            TableCard01 = new Image
            {
                Opacity = 0,
                WidthRequest = Math.Round(App.DisplayScaleX * 30, 1),
                HeightRequest = Math.Round(App.DisplayScaleY * 42, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round((App.DisplayScaleY * -120), 1)
            };
            // The binding names no Source, so it reads TableDealCard from the BindingContext
            // inherited through MainGridLayout; all five deal images share that one property and
            // show the same source.
            TableCard01.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard01, 0);
            Grid.SetRowSpan(TableCard01, 2);
            Grid.SetColumn(TableCard01, 0);
            MainGridLayout.Children.Add(TableCard01);

            TableCard02 = new Image
            {
                Opacity = 0,
                WidthRequest = Math.Round(App.DisplayScaleX * 30, 1),
                HeightRequest = Math.Round(App.DisplayScaleY * 42, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round((App.DisplayScaleY * -120), 1)
            };
            TableCard02.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard02, 0);
            Grid.SetRowSpan(TableCard02, 2);
            Grid.SetColumn(TableCard02, 0);
            MainGridLayout.Children.Add(TableCard02);

            TableCard03 = new Image
            {
                Opacity = 0,
                WidthRequest = Math.Round(App.DisplayScaleX * 30, 1),
                HeightRequest = Math.Round(App.DisplayScaleY * 42, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round((App.DisplayScaleY * -120), 1)
            };
            TableCard03.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard03, 0);
            Grid.SetRowSpan(TableCard03, 2);
            Grid.SetColumn(TableCard03, 0);
            MainGridLayout.Children.Add(TableCard03);

            TableCard04 = new Image
            {
                Opacity = 0,
                WidthRequest = Math.Round(App.DisplayScaleX * 30, 1),
                HeightRequest = Math.Round(App.DisplayScaleY * 42, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round((App.DisplayScaleY * -120), 1)
            };
            TableCard04.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard04, 0);
            Grid.SetRowSpan(TableCard04, 2);
            Grid.SetColumn(TableCard04, 0);

            MainGridLayout.Children.Add(TableCard04);

            TableCard05 = new Image
            {
                Opacity = 0,
                WidthRequest = Math.Round(App.DisplayScaleX * 30, 1),
                HeightRequest = Math.Round(App.DisplayScaleY * 42, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = Math.Round((App.DisplayScaleY * -120), 1)
            };
            TableCard05.SetBinding(Image.SourceProperty, new Binding("TableDealCard"));
            Grid.SetRow(TableCard05, 0);
            Grid.SetRowSpan(TableCard05, 2);
            Grid.SetColumn(TableCard05, 0);
            MainGridLayout.Children.Add(TableCard05);

            // The second board row is built only for RIT tables. When IsRITTable is false,
            // TableRITCard1 to TableRITCard5 are not assigned here and keep whatever they held
            // before, so code using them must allow for that.
            if (IsRITTable)
            {
                // Same DefaultX spacing as the main board, but DefaultY is 18 times DisplayScaleY,
                // rounded, e.g. 36.0 at DisplayScaleY 2, instead of the main board's fixed -30.
                TableRITCard5 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = Math.Round(App.DisplayScaleX * 66, 1),
                    DefaultY = Math.Round(App.DisplayScaleY * 18, 1),
                };
                Grid.SetRow(TableRITCard5, 0);
                Grid.SetRowSpan(TableRITCard5, 2);
                Grid.SetColumn(TableRITCard5, 0);
                // Added after the deal images, so the RIT frames draw above them where they
                // overlap.
                MainGridLayout.Children.Add(TableRITCard5);

                TableRITCard4 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = Math.Round(App.DisplayScaleX * 33, 1),
                    DefaultY = Math.Round(App.DisplayScaleY * 18, 1),
                };
                Grid.SetRow(TableRITCard4, 0);
                Grid.SetRowSpan(TableRITCard4, 2);
                Grid.SetColumn(TableRITCard4, 0);
                MainGridLayout.Children.Add(TableRITCard4);

                TableRITCard3 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = 0,
                    DefaultY = Math.Round(App.DisplayScaleY * 18, 1),
                };
                Grid.SetRow(TableRITCard3, 0);
                Grid.SetRowSpan(TableRITCard3, 2);
                Grid.SetColumn(TableRITCard3, 0);
                MainGridLayout.Children.Add(TableRITCard3);

                TableRITCard2 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = Math.Round(App.DisplayScaleX * -33, 1),
                    DefaultY = Math.Round(App.DisplayScaleY * 18, 1),
                };
                Grid.SetRow(TableRITCard2, 0);
                Grid.SetRowSpan(TableRITCard2, 2);
                Grid.SetColumn(TableRITCard2, 0);
                MainGridLayout.Children.Add(TableRITCard2);

                TableRITCard1 = new CSTImageFrame
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    DefaultX = Math.Round(App.DisplayScaleX * -66, 1),
                    DefaultY = Math.Round(App.DisplayScaleY * 18, 1),
                };
                Grid.SetRow(TableRITCard1, 0);
                Grid.SetRowSpan(TableRITCard1, 2);
                Grid.SetColumn(TableRITCard1, 0);
                MainGridLayout.Children.Add(TableRITCard1);


                TableRITCard1?.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard2?.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard3?.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard4?.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard5?.SetCardValue(GameCardValues.CLEARIMAGE);
            }
            #endregion
        }
        #endregion
        #region AddPlayerControls
        /// <summary>
        /// Builds the seat layer, a one-cell grid holding the multi-table tab bar and ten seat
        /// controls, and places it over the same MainGridLayout area as the board views. Whether
        /// seats draw above or below the cards depends on which of the two methods runs later,
        /// since the later Children.Add draws on top.
        /// </summary>
        public void AddPlayerControls()
        {
            // The transparent background lets whatever MainGridLayout draws under this grid show
            // through where no child covers it.
            PlayerControlSet = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
            };

            // Inserting at index 0 into the empty definition collections gives exactly one row and
            // one column; with a single row and column, the 100-star weight just means each takes
            // all the space.
            PlayerControlSet.RowDefinitions.Insert(
                0,
                new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            PlayerControlSet.ColumnDefinitions.Insert(
                0,
                new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            // The tab bar is pinned to the top of the cell at 40 times DisplayScaleY high, not
            // rounded unlike the card sizes, with a top padding of -3.
            MultiTableTabBarView = new CSTMultiTableTabBar
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                TranslationX = 0,
                TranslationY = 0,
                HeightRequest = (App.DisplayScaleY * 40),
                Padding = new Thickness(0, -3, 0, 0)
            };
            // Close and lobby events go straight to page methods. TabCardCommand is wrapped in a
            // lambda that forwards its one argument, so that subscription cannot be removed later
            // by writing -= with a new lambda.
            MultiTableTabBarView.CloseBtnClicked += OnCloseClicked;
            MultiTableTabBarView.LobbyClicked += LobbyClicked;
            MultiTableTabBarView.TabCardCommand += (obj) => TabCardCommand(obj);
            // Added before the seats, so every seat control added below draws above the tab bar
            // where they overlap.
            PlayerControlSet.Children.Add(MultiTableTabBarView, 0, 0);

            // Ten seat controls, numbered 1 to 10 by PlayerSeatPosition, all start in
            // PlayerState.HIDE, centered with zero translation; nothing here offsets them from one
            // another.
            Player1 = new CSTPlayerControl
            {
                PlayerSeatPosition = 1,
                PlayerControlState = PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0,
            };
            Player2 = new CSTPlayerControl
            {
                PlayerSeatPosition = 2,
                PlayerControlState = PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0,
            };
            Player3 = new CSTPlayerControl
            {
                PlayerSeatPosition = 3,
                PlayerControlState = PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0,
            };
            Player4 = new CSTPlayerControl
            {
                PlayerSeatPosition = 4,
                PlayerControlState = PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0,
            };
            Player5 = new CSTPlayerControl
            {
                PlayerSeatPosition = 5,
                PlayerControlState = PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0,
            };
            Player6 = new CSTPlayerControl
            {
                PlayerSeatPosition = 6,
                PlayerControlState = PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0,
            };
            Player7 = new CSTPlayerControl
            {
                PlayerSeatPosition = 7,
                PlayerControlState = PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0,
            };
            Player8 = new CSTPlayerControl
            {
                PlayerSeatPosition = 8,
                PlayerControlState = PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0,
            };
            Player9 = new CSTPlayerControl
            {
                PlayerSeatPosition = 9,
                PlayerControlState = PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0,
            };
            Player10 = new CSTPlayerControl
            {
                PlayerSeatPosition = 10,
                PlayerControlState = PlayerState.HIDE,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = 0,
            };
            // Each seat forwards both event arguments unchanged to the one
            // PlayerControl_OnSeatHereClicked handler, so that handler must tell the seats apart
            // from those arguments. As with the tab bar, these lambdas cannot be unsubscribed by
            // writing a new lambda.
            Player1.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player2.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player3.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player4.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player5.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player6.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player7.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player8.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player9.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            Player10.OnSeatHereClicked += (obj, obj2) => PlayerControl_OnSeatHereClicked(obj, obj2);
            // All ten go into cell (0, 0) in seat order, so Player10 is topmost wherever controls
            // overlap.
            PlayerControlSet.Children.Add(Player1, 0, 0);
            PlayerControlSet.Children.Add(Player2, 0, 0);
            PlayerControlSet.Children.Add(Player3, 0, 0);
            PlayerControlSet.Children.Add(Player4, 0, 0);
            PlayerControlSet.Children.Add(Player5, 0, 0);
            PlayerControlSet.Children.Add(Player6, 0, 0);
            PlayerControlSet.Children.Add(Player7, 0, 0);
            PlayerControlSet.Children.Add(Player8, 0, 0);
            PlayerControlSet.Children.Add(Player9, 0, 0);
            PlayerControlSet.Children.Add(Player10, 0, 0);

            // The seat grid takes the same row 0, span 2, column 0 area as the board views, so it
            // overlays them instead of taking space of its own.
            Grid.SetRow(PlayerControlSet, 0);
            Grid.SetRowSpan(PlayerControlSet, 2);
            Grid.SetColumn(PlayerControlSet, 0);
            MainGridLayout.Children.Add(PlayerControlSet);
        }
        #endregion
    }
}
