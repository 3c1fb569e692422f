/*
 * Builds a hand-replayer popup in code: the left 80% holds date, game-type and won/lost/all
 * filters, search and a hand list, while tapping the transparent right 20% closes the popup.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
using Newtonsoft.Json;
using TelviVia.Views.ActionButton;
using Plugin.Badge.Abstractions;
using XamForms.Controls;
using TelviVia.UtilityClasses;
using Plugin.Multilingual;
using TelviVia.Views.Menu;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class SelectHandForVisualizer : PopupPage
    {
        public SelectHandForVisualizer()
        {
            // The fields this assigns, such as lblFromDate and HandDetailList, stay null until it
            // runs.
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            GridLength Star(double value) => new GridLength(value, GridUnitType.Star);

            void Place(View view, int row, int column, int columnSpan = 1)
            {
                Grid.SetRow(view, row);
                Grid.SetColumn(view, column);
                Grid.SetColumnSpan(view, columnSpan);
            }

            void AddTap(View view, EventHandler handler)
            {
                var tap = new TapGestureRecognizer();
                tap.Tapped += handler;
                view.GestureRecognizers.Add(tap);
            }

            var panelColor = Color.FromHex("#212029");
            var accentColor = Color.FromHex("#10528F");
            var dimTextColor = Color.FromHex("#636563");

            Resources = new ResourceDictionary
            {
                { "HHFaceCards", new HandVisualizerWinCards() },
                { "HHFaceCardsVisibility", new HandVisualizerWinCardsVisibility() },
                { "BigNumberToKMBConverter", new BigNumberToKMBConverter() }
            };

            HasKeyboardOffset = false;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Left,
                PositionOut = MoveAnimationOptions.Left,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var mainLayout = new RelativeLayout();

            var rootGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(rootGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(rootGrid, Constraint.RelativeToParent(parent => parent.Width));
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(80) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(20) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = Star(100) });

            var closeArea = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                CornerRadius = new CornerRadius(0)
            };
            Place(closeArea, 0, 1);
            AddTap(closeArea, OnBtnClosePopup);
            rootGrid.Children.Add(closeArea);

            var background = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#1D1D1D"),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Place(background, 0, 0);
            rootGrid.Children.Add(background);

            var panelGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            Place(panelGrid, 0, 0);
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = Star(6) });
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = Star(94) });
            panelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(100) });

            var headerBackground = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#111111"),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Place(headerBackground, 0, 0);
            panelGrid.Children.Add(headerBackground);

            var title = new Label
            {
                Text = "HAND REPLAYER",
                TextColor = Color.White,
                FontSize = 19,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Place(title, 0, 0);
            panelGrid.Children.Add(title);

            var contentGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            Place(contentGrid, 1, 0);
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(3) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(24) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(23) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(23) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(24) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(3) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = Star(6) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = Star(6) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = Star(6) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = Star(8) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = Star(5) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = Star(69) });

            var fromDateBackground = new Image
            {
                Source = "VisualizerDateBg.png",
                HeightRequest = 33,
                WidthRequest = 127,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(3, 0, -3, 0)
            };
            Place(fromDateBackground, 0, 1, 2);
            contentGrid.Children.Add(fromDateBackground);

            lblFromDate = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(15, 0, 0, 0)
            };
            Place(lblFromDate, 0, 1, 2);
            lblFromDate.SetBinding(Label.TextProperty, "V_StartDate");
            contentGrid.Children.Add(lblFromDate);

            var toLabel = new Label
            {
                Text = "To",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Place(toLabel, 0, 0, 6);
            contentGrid.Children.Add(toLabel);

            var toDateBackground = new Image
            {
                Source = "VisualizerDateBg.png",
                HeightRequest = 33,
                WidthRequest = 127,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(-3, 0, 3, 0)
            };
            Place(toDateBackground, 0, 3, 2);
            contentGrid.Children.Add(toDateBackground);

            lblToDate = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(-3, 0, 3, 0)
            };
            Place(lblToDate, 0, 3, 2);
            lblToDate.SetBinding(Label.TextProperty, "V_EndDate");
            contentGrid.Children.Add(lblToDate);

            var fromDateTapArea = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Place(fromDateTapArea, 0, 0, 3);
            fromDateTapArea.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            AddTap(fromDateTapArea, OnShowCalendar);
            contentGrid.Children.Add(fromDateTapArea);

            var toDateTapArea = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Place(toDateTapArea, 0, 3, 3);
            toDateTapArea.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            AddTap(toDateTapArea, OnShowCalendarForEndDate);
            contentGrid.Children.Add(toDateTapArea);

            var gameTypeBackground = new Image
            {
                Source = "VisualizerCmbBg.png",
                WidthRequest = 420,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Place(gameTypeBackground, 1, 1, 4);
            gameTypeBackground.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            AddTap(gameTypeBackground, OnShowGameTypeList);
            contentGrid.Children.Add(gameTypeBackground);

            lblGameType = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            Place(lblGameType, 1, 1, 4);
            lblGameType.SetBinding(Label.TextProperty, "SelectedGameName");
            lblGameType.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            AddTap(lblGameType, OnShowGameTypeList);
            contentGrid.Children.Add(lblGameType);

            var handFilterGrid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 2, 0, -2)
            };
            Place(handFilterGrid, 2, 1, 4);
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(33.33) });
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(33.33) });
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = Star(33.33) });
            handFilterGrid.RowDefinitions.Add(new RowDefinition { Height = Star(100) });

            var wonHandsImage = new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Place(wonHandsImage, 0, 0);
            wonHandsImage.SetBinding(Image.SourceProperty, "MyWonHandImageSource");
            wonHandsImage.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            AddTap(wonHandsImage, OnWonHandsTap);
            handFilterGrid.Children.Add(wonHandsImage);

            var lostHandsImage = new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Place(lostHandsImage, 0, 1);
            lostHandsImage.SetBinding(Image.SourceProperty, "MyLostHandImageSource");
            lostHandsImage.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            AddTap(lostHandsImage, OnLostHandsTap);
            handFilterGrid.Children.Add(lostHandsImage);

            var allHandsImage = new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Place(allHandsImage, 0, 2);
            allHandsImage.SetBinding(Image.SourceProperty, "AllHandsImageSource");
            allHandsImage.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            AddTap(allHandsImage, OnAllHandsTap);
            handFilterGrid.Children.Add(allHandsImage);

            contentGrid.Children.Add(handFilterGrid);

            btnSearch = new SubmitImage
            {
                WidthRequest = 420,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Place(btnSearch, 3, 1, 4);
            btnSearch.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("VisualizerBtnSearch.png"));
            btnSearch.SetValue(SubmitImage.RegularScaleProperty, 1d);
            btnSearch.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            btnSearch.Completed += OnSearch_TouchCompleted;
            btnSearch.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            contentGrid.Children.Add(btnSearch);

            var listHeaderBackground = new BoxView
            {
                BackgroundColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Place(listHeaderBackground, 4, 1, 4);
            contentGrid.Children.Add(listHeaderBackground);

            var handHeader = new Label
            {
                TextColor = Color.White,
                Text = "Hand",
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                Margin = new Thickness(4, 0, 0, 0)
            };
            Place(handHeader, 4, 1);
            contentGrid.Children.Add(handHeader);

            var winnersHeader = new Label
            {
                TextColor = Color.White,
                Text = "Winner(s)",
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap
            };
            Place(winnersHeader, 4, 2);
            contentGrid.Children.Add(winnersHeader);

            var potHeader = new Label
            {
                TextColor = Color.White,
                Text = "Pot",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap
            };
            Place(potHeader, 4, 3);
            contentGrid.Children.Add(potHeader);

            var cardsHeader = new Label
            {
                TextColor = Color.White,
                Text = "Cards",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(-2, 0, 2, 0),
                LineBreakMode = LineBreakMode.NoWrap
            };
            Place(cardsHeader, 4, 4);
            contentGrid.Children.Add(cardsHeader);

            HandDetailList = new ListView
            {
                BackgroundColor = Color.FromHex("#292D33"),
                Margin = new Thickness(0, 0, 0, 10),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Start,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            Place(HandDetailList, 5, 1, 4);
            HandDetailList.ItemTapped += Handle_ItemTapped;
            var handDetailTemplate = new HandDetailTemplate { Root = this };
            HandDetailList.ItemTemplate = new DataTemplate(handDetailTemplate.LoadDataTemplate);
            contentGrid.Children.Add(HandDetailList);

            ObjGameTypeList = new GameTypeList
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                IsVisible = false
            };
            Place(ObjGameTypeList, 2, 1, 4);
            Grid.SetRowSpan(ObjGameTypeList, 4);
            ObjGameTypeList.OnSelectGameType += ObjGameTypeList_OnSelectGameType;
            contentGrid.Children.Add(ObjGameTypeList);

            CalendarCtrl = new Calendar
            {
                IsVisible = false,
                BackgroundColor = panelColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                DatesBackgroundColor = panelColor,
                DatesTextColor = Color.White,
                DatesFontSize = 10,
                BorderWidth = 0,
                BorderColor = panelColor,
                WeekdaysTextColor = Color.White,
                WeekdaysBackgroundColor = panelColor,
                WeekdaysFontSize = 12,
                Padding = new Thickness(0),
                DatesBackgroundColorOutsideMonth = panelColor,
                TitleLabelTextColor = Color.White,
                TitleLabelFontSize = 14,
                SelectedFontSize = 14,
                SelectedBorderWidth = 2,
                SelectedBorderColor = accentColor,
                SelectedTextColor = Color.FromHex("#CEBE63"),
                TitleLeftArrowTextColor = accentColor,
                TitleRightArrowTextColor = accentColor,
                DisableDatesLimitToMaxMinRange = true,
                DisabledBackgroundColor = Color.Transparent,
                DisabledBorderWidth = 0,
                DisabledBorderColor = Color.Transparent,
                DisabledFontSize = 10,
                DisabledTextColor = dimTextColor,
                DatesTextColorOutsideMonth = dimTextColor
            };
            Place(CalendarCtrl, 1, 1, 4);
            Grid.SetRowSpan(CalendarCtrl, 5);
            CalendarCtrl.DateClicked += StartDate_DateClicked;
            contentGrid.Children.Add(CalendarCtrl);

            ActPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White
            };
            Place(ActPageLoder, 5, 0, 6);
            ActPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsShowLoader");
            ActPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsShowLoader");
            contentGrid.Children.Add(ActPageLoder);

            panelGrid.Children.Add(contentGrid);
            rootGrid.Children.Add(panelGrid);
            mainLayout.Children.Add(rootGrid, (Constraint)null);

            Content = mainLayout;
        }
    }
}
