/*
 * Builds the table's visual layer on the page's MainGridLayout: two rows of five card frames, five
 * hidden deal images that share one bound source, and a grid holding ten seat controls. Every
 * element is placed in row 0, column 0 with a row span of 2, so all of them overlap in the same
 * cell and are told apart only by offsets. Those offsets (DefaultX/DefaultY for frames,
 * TranslationX/TranslationY for images) are base values multiplied by App.DisplayScaleX or
 * App.DisplayScaleY and rounded to one decimal place. MainGridLayout must exist before either
 * method runs, and because later grid children draw above earlier ones, the order of the two calls
 * decides which layer sits on top.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables;
using TelviVia.Views.GameTables.SubViews;
using TelviVia.ViewModels.GameTables;

namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage, System.IDisposable
    {
        /// <summary>
        /// Builds three sets of elements in order: the first frame row, then the deal images, then
        /// the second frame row. Since Xamarin.Forms draws later children over earlier ones in the
        /// same cell, the deal images render above the first row and below the second row wherever
        /// they overlap.
        /// </summary>
        public void AddCommunityCards()
        {
            // Stores the scaled value -120 rounded to one decimal. This is the same value given
            // below as the starting TranslationY of every deal image, so the field records where
            // those images begin; for example, DisplayScaleY 1.5 gives -180.0.
            defualtCardYLocation = System.Math.Round(App.DisplayScaleY * -120, 1);

            // The five frames in this row use DefaultX offsets of 66, 33, 0, -33 and -66, scaled
            // and rounded, so they are spaced evenly around the centre with TableCard5 on the
            // right and TableCard1 on the left. For example, DisplayScaleX 1.2 gives 79.2, 39.6,
            // 0, -39.6 and -79.2.
            TableCard5 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = System.Math.Round(App.DisplayScaleX * 66, 1),
                DefaultY = 0
            };
            // Row 0 with a span of 2 and column 0 is the same placement every element in this file
            // receives, so the grid cell never separates them; only the DefaultX/DefaultY offsets
            // do.
            Grid.SetRow(TableCard5, 0);
            Grid.SetRowSpan(TableCard5, 2);
            Grid.SetColumn(TableCard5, 0);
            MainGridLayout.Children.Add(TableCard5);

            TableCard4 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = System.Math.Round(App.DisplayScaleX * 33, 1),
                DefaultY = 0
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
                DefaultY = 0
            };
            Grid.SetRow(TableCard3, 0);
            Grid.SetRowSpan(TableCard3, 2);
            Grid.SetColumn(TableCard3, 0);
            MainGridLayout.Children.Add(TableCard3);

            TableCard2 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = System.Math.Round(App.DisplayScaleX * -33, 1),
                DefaultY = 0
            };
            Grid.SetRow(TableCard2, 0);
            Grid.SetRowSpan(TableCard2, 2);
            Grid.SetColumn(TableCard2, 0);
            MainGridLayout.Children.Add(TableCard2);

            TableCard1 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = System.Math.Round(App.DisplayScaleX * -66, 1),
                DefaultY = 0
            };
            Grid.SetRow(TableCard1, 0);
            Grid.SetRowSpan(TableCard1, 2);
            Grid.SetColumn(TableCard1, 0);
            MainGridLayout.Children.Add(TableCard1);

            //Set Starting Images
            TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
            // All five frames in the first row start with the CLEARIMAGE value. They therefore
            // show the same starting state until SetCardValue is called again with another value.
            TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
            TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);

            // the rendered and animated cards
            TableCard01 = new Image
            {
                Opacity = 0,
                WidthRequest = System.Math.Round(App.DisplayScaleX * 30, 1),
                HeightRequest = System.Math.Round(App.DisplayScaleY * 42, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = System.Math.Round(App.DisplayScaleY * -120, 1)
            };
            // All five deal images bind Image.Source to the same TableDealCard property on the
            // page's binding context, so they always show the same picture. Each one can differ
            // only in its own opacity and translation.
            TableCard01.SetBinding(Image.SourceProperty, "TableDealCard", BindingMode.Default);
            // Each deal image starts with opacity 0, so it is invisible. Its size is 30 by 42
            // before scaling; with both scales at 1 that is 30 by 42, and with scales of 2 it is
            // 60 by 84.
            Grid.SetRow(TableCard01, 0);
            Grid.SetRowSpan(TableCard01, 2);
            Grid.SetColumn(TableCard01, 0);
            MainGridLayout.Children.Add(TableCard01);

            // TableCard02 has the same settings as TableCard01. Like the others, it starts
            // invisible at TranslationX 0 and the scaled -120 TranslationY, so all five deal
            // images are stacked on one point above the centre.
            TableCard02 = new Image
            {
                Opacity = 0,
                WidthRequest = System.Math.Round(App.DisplayScaleX * 30, 1),
                HeightRequest = System.Math.Round(App.DisplayScaleY * 42, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = System.Math.Round(App.DisplayScaleY * -120, 1)
            };
            TableCard02.SetBinding(Image.SourceProperty, "TableDealCard", BindingMode.Default);
            Grid.SetRow(TableCard02, 0);
            Grid.SetRowSpan(TableCard02, 2);
            Grid.SetColumn(TableCard02, 0);
            MainGridLayout.Children.Add(TableCard02);

            TableCard03 = new Image
            {
                Opacity = 0,
                WidthRequest = System.Math.Round(App.DisplayScaleX * 30, 1),
                HeightRequest = System.Math.Round(App.DisplayScaleY * 42, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = System.Math.Round(App.DisplayScaleY * -120, 1)
            };
            TableCard03.SetBinding(Image.SourceProperty, "TableDealCard", BindingMode.Default);
            Grid.SetRow(TableCard03, 0);
            Grid.SetRowSpan(TableCard03, 2);
            Grid.SetColumn(TableCard03, 0);
            MainGridLayout.Children.Add(TableCard03);

            TableCard04 = new Image
            {
                Opacity = 0,
                WidthRequest = System.Math.Round(App.DisplayScaleX * 30, 1),
                HeightRequest = System.Math.Round(App.DisplayScaleY * 42, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = System.Math.Round(App.DisplayScaleY * -120, 1)
            };
            // As with the other deal images, the only thing that separates TableCard04 from its
            // siblings is its field reference. Code that moves or reveals one image must use that
            // reference, because position, opacity and source are all identical at creation.
            TableCard04.SetBinding(Image.SourceProperty, "TableDealCard", BindingMode.Default);
            Grid.SetRow(TableCard04, 0);
            Grid.SetRowSpan(TableCard04, 2);
            Grid.SetColumn(TableCard04, 0);
            MainGridLayout.Children.Add(TableCard04);

            TableCard05 = new Image
            {
                Opacity = 0,
                WidthRequest = System.Math.Round(App.DisplayScaleX * 30, 1),
                HeightRequest = System.Math.Round(App.DisplayScaleY * 42, 1),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TranslationX = 0,
                TranslationY = System.Math.Round(App.DisplayScaleY * -120, 1)
            };
            // The last deal image is added after the other four, so it draws on top of them while
            // they are all still stacked.
            TableCard05.SetBinding(Image.SourceProperty, "TableDealCard", BindingMode.Default);
            Grid.SetRow(TableCard05, 0);
            Grid.SetRowSpan(TableCard05, 2);
            Grid.SetColumn(TableCard05, 0);
            MainGridLayout.Children.Add(TableCard05);

            //community card image row
            TableRITCard5 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = System.Math.Round(App.DisplayScaleX * 66, 1),
                DefaultY = System.Math.Round(App.DisplayScaleY * 18, 1)
            };
            // The second frame row reuses the same five DefaultX offsets as the first row but has
            // a DefaultY of 18, scaled and rounded. Each frame therefore sits directly below its
            // partner in the first row; for example, DisplayScaleY 2 gives 36.0.
            Grid.SetRow(TableRITCard5, 0);
            Grid.SetRowSpan(TableRITCard5, 2);
            Grid.SetColumn(TableRITCard5, 0);
            MainGridLayout.Children.Add(TableRITCard5);

            TableRITCard4 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = System.Math.Round(App.DisplayScaleX * 33, 1),
                DefaultY = System.Math.Round(App.DisplayScaleY * 18, 1)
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
                DefaultY = System.Math.Round(App.DisplayScaleY * 18, 1)
            };
            Grid.SetRow(TableRITCard3, 0);
            Grid.SetRowSpan(TableRITCard3, 2);
            Grid.SetColumn(TableRITCard3, 0);
            MainGridLayout.Children.Add(TableRITCard3);

            TableRITCard2 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = System.Math.Round(App.DisplayScaleX * -33, 1),
                DefaultY = System.Math.Round(App.DisplayScaleY * 18, 1)
            };
            Grid.SetRow(TableRITCard2, 0);
            Grid.SetRowSpan(TableRITCard2, 2);
            Grid.SetColumn(TableRITCard2, 0);
            MainGridLayout.Children.Add(TableRITCard2);

            TableRITCard1 = new CSTImageFrame
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                DefaultX = System.Math.Round(App.DisplayScaleX * -66, 1),
                DefaultY = System.Math.Round(App.DisplayScaleY * 18, 1)
            };
            Grid.SetRow(TableRITCard1, 0);
            Grid.SetRowSpan(TableRITCard1, 2);
            Grid.SetColumn(TableRITCard1, 0);
            MainGridLayout.Children.Add(TableRITCard1);

            //Set Starting Images
            TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
            // The second row also starts at CLEARIMAGE. Its frames are set from 1 up to 5, but
            // each call affects only its own frame, so the order does not change the result.
            TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
            TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
            TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
            TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);
        }

        /// <summary>
        /// Creates a single-cell grid that fills its space and places ten seat controls in it. The
        /// controls are numbered 1 to 10 through PlayerSeatPosition, and each starts in the HIDE
        /// state, centred, with zero translation. Nothing in this method moves them apart, so they
        /// share the centre point until their state or translation is changed.
        /// </summary>
        public void AddPlayerControls()
        {
            //**** Player Table Controls 
            playercontrolset = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The row and column collections are empty here, so inserting at index 0 adds the
            // first entry. With only one star row and one star column, the value 100 has no effect
            // on size, and that single cell takes the whole grid.
            playercontrolset.RowDefinitions.Insert(0, new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            playercontrolset.ColumnDefinitions.Insert(0, new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            Player1 = new CSTVisualizerPlayerControl
            { PlayerSeatPosition = 1, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
            Player2 = new CSTVisualizerPlayerControl
            { PlayerSeatPosition = 2, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
            Player3 = new CSTVisualizerPlayerControl
            { PlayerSeatPosition = 3, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
            Player4 = new CSTVisualizerPlayerControl
            { PlayerSeatPosition = 4, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
            Player5 = new CSTVisualizerPlayerControl
            { PlayerSeatPosition = 5, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
            Player6 = new CSTVisualizerPlayerControl
            { PlayerSeatPosition = 6, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
            Player7 = new CSTVisualizerPlayerControl
            { PlayerSeatPosition = 7, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
            Player8 = new CSTVisualizerPlayerControl
            { PlayerSeatPosition = 8, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
            Player9 = new CSTVisualizerPlayerControl
            { PlayerSeatPosition = 9, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };
            Player10 = new CSTVisualizerPlayerControl
            { PlayerSeatPosition = 10, PlayerControlState = PlayerState.HIDE, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = 0, TranslationY = 0 };

            // Children.Add(view, 0, 0) places each control at column 0, row 0. Because each
            // control is added in turn, Player10 is drawn over Player1 wherever they overlap.
            playercontrolset.Children.Add(Player1, 0, 0);
            playercontrolset.Children.Add(Player2, 0, 0);
            playercontrolset.Children.Add(Player3, 0, 0);
            playercontrolset.Children.Add(Player4, 0, 0);
            playercontrolset.Children.Add(Player5, 0, 0);
            playercontrolset.Children.Add(Player6, 0, 0);
            playercontrolset.Children.Add(Player7, 0, 0);
            playercontrolset.Children.Add(Player8, 0, 0);
            playercontrolset.Children.Add(Player9, 0, 0);
            playercontrolset.Children.Add(Player10, 0, 0);
            // The seat grid is placed in the same main grid cell as the card elements. It appears
            // above them if this method runs after AddCommunityCards and below them if it runs
            // first.
            Grid.SetRow(playercontrolset, 0);
            Grid.SetRowSpan(playercontrolset, 2);
            Grid.SetColumn(playercontrolset, 0);
            MainGridLayout.Children.Add(playercontrolset);
        }
    }
}
