/*
 * Builds the hand-details popup in code: an 80%-wide panel stacks the last-hand view (shown first)
 * over the hidden hand history list, and a transparent right strip closes the popup when tapped.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using TelviVia.UtilityClasses;
using TelviVia.Views.ActionButton;
using TelviVia.Views.CommanPages;
using Xamarin.Forms;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES {
    public partial class PlayerHandHistory : PopupPage, System.IDisposable {
        private SubmitImage OnClickHandHistoryImage;
        private SubmitImage OnClickReturnImage;
        private Grid LastHandDetails;
        private Grid HandHistoryListGrid;
        private Label lblHandStartTime;
        private Label lblHandNumber;
        private Label lblHandBlinds;
        private Label lblTourId;
        private Label lblNoHandsPlayed;
        private ListView LastHandDetailsListView;
        private ListView HandHistoryListview;
        private LoadingPage PageLoader;

        /// <summary>
        /// Each template loader gets its parentValues array only after its DataTemplate exists,
        /// because the array includes that template.
        /// </summary>
        private void InitializeComponent() {
            var startDateConverter = new HandHistoryStartDate();
            var bigNumberConverter = new BigNumberToKMBConverter();

            var resources = new ResourceDictionary();
            resources.Add("cardConverter", new CardConverter());
            resources.Add("intToBool", new IntToBoolConverter());
            resources.Add("ShowdownUser", new ShowdownView());
            resources.Add("HHGameStatus", new HandHistoryGameStatus());
            resources.Add("HHFaceCards", new HandHistoryFaceCards());
            resources.Add("HHPlayerPosition", new HandHistoryPlayerPosition());
            resources.Add("HHPlayerAction", new HandHistoryPlayerAction());
            resources.Add("HHHidePreflop", new HandHistoryHidePreflop());
            resources.Add("HHStartDate", startDateConverter);
            resources.Add("HHHandStrength", new HandHistoryHandStrength());
            resources.Add("HHWinnerTextColor", new HandHistoryWinnerText());
            resources.Add("BigNumberToKMBConverter", bigNumberConverter);
            Resources = resources;

            HasKeyboardOffset = false;
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = new Color(0.02745098, 0.03137255, 0.03921569, 0.6);

            Animation = new ScaleAnimation {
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

            var mainGrid = new Grid {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var closeArea = new RoundedBox {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(closeArea, 0);
            Grid.SetColumn(closeArea, 1);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            closeArea.GestureRecognizers.Add(closeTap);
            mainGrid.Children.Add(closeArea);

            var panelBackground = new RoundedBox {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#292D33"),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(panelBackground, 0);
            Grid.SetColumn(panelBackground, 0);
            mainGrid.Children.Add(panelBackground);

            var contentGrid = new Grid {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            Grid.SetRow(contentGrid, 0);
            Grid.SetColumn(contentGrid, 0);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(13, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var headerBackground = new RoundedBox {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#212029"),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(headerBackground, 0);
            Grid.SetColumn(headerBackground, 0);
            Grid.SetColumnSpan(headerBackground, 3);
            contentGrid.Children.Add(headerBackground);

            var headerLabel = new Label {
                Text = "Hand Details",
                TextColor = Color.White,
                FontSize = 19,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 0)
            };
            Grid.SetRow(headerLabel, 0);
            Grid.SetColumn(headerLabel, 0);
            Grid.SetColumnSpan(headerLabel, 3);
            contentGrid.Children.Add(headerLabel);

            OnClickHandHistoryImage = new SubmitImage {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40
            };
            Grid.SetRow(OnClickHandHistoryImage, 2);
            Grid.SetColumn(OnClickHandHistoryImage, 1);
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickHandHistoryImage.SetValue(SubmitImage.LabelTextProperty, "Hand History");
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularScaleProperty, 1d);
            OnClickHandHistoryImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickHandHistoryImage.Completed += OnClickHandHistory;
            contentGrid.Children.Add(OnClickHandHistoryImage);

            OnClickReturnImage = new SubmitImage {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40
            };
            Grid.SetRow(OnClickReturnImage, 2);
            Grid.SetColumn(OnClickReturnImage, 1);
            OnClickReturnImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickReturnImage.SetValue(SubmitImage.LabelTextProperty, "Last Hand");
            OnClickReturnImage.SetValue(SubmitImage.RegularScaleProperty, 1d);
            OnClickReturnImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickReturnImage.Completed += OnClickReturn;
            OnClickReturnImage.IsVisible = false;
            contentGrid.Children.Add(OnClickReturnImage);

            LastHandDetails = new Grid {
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent,
                RowSpacing = 0,
                ColumnSpacing = 0,
                IsVisible = true
            };
            Grid.SetRow(LastHandDetails, 1);
            Grid.SetColumn(LastHandDetails, 0);
            Grid.SetColumnSpan(LastHandDetails, 3);
            RelativeLayout.SetWidthConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Height));
            LastHandDetails.VerticalOptions = LayoutOptions.FillAndExpand;
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });

            var detailsHeaderBackground = new BoxView {
                BackgroundColor = Color.FromHex("#262632")
            };
            Grid.SetRow(detailsHeaderBackground, 0);
            Grid.SetColumn(detailsHeaderBackground, 0);
            Grid.SetColumnSpan(detailsHeaderBackground, 2);
            LastHandDetails.Children.Add(detailsHeaderBackground);

            lblHandStartTime = new Label {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = 12,
                Margin = new Thickness(5, 7, 0, 0)
            };
            Grid.SetRow(lblHandStartTime, 0);
            Grid.SetColumn(lblHandStartTime, 0);
            lblHandStartTime.SetBinding(Label.TextProperty, new Binding("HHCurentHandStartDate", converter: startDateConverter));
            LastHandDetails.Children.Add(lblHandStartTime);

            lblHandNumber = new Label {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = 12,
                Margin = new Thickness(5, 0, 0, 7)
            };
            Grid.SetRow(lblHandNumber, 0);
            Grid.SetColumn(lblHandNumber, 0);
            lblHandNumber.SetBinding(Label.TextProperty, new Binding("HHCurentHandNo", stringFormat: "Hand Id : {0}"));
            LastHandDetails.Children.Add(lblHandNumber);

            lblHandBlinds = new Label {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = 12,
                Margin = new Thickness(0, 7, 0, 0)
            };
            Grid.SetRow(lblHandBlinds, 0);
            Grid.SetColumn(lblHandBlinds, 1);
            lblHandBlinds.SetBinding(Label.TextProperty, new Binding("HHCurentHandBlinds", converter: bigNumberConverter, stringFormat: "Blinds:{0}"));
            LastHandDetails.Children.Add(lblHandBlinds);

            lblTourId = new Label {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                FontSize = 12,
                Margin = new Thickness(0, 0, 0, 7)
            };
            Grid.SetRow(lblTourId, 0);
            Grid.SetColumn(lblTourId, 1);
            lblTourId.SetBinding(Label.TextProperty, new Binding("HHTourId", stringFormat: "Tour ID:{0}"));
            LastHandDetails.Children.Add(lblTourId);

            LastHandDetailsListView = new ListView {
                HasUnevenRows = true,
                BackgroundColor = Color.FromHex("#1F1F29"),
                SeparatorVisibility = SeparatorVisibility.None
            };
            Grid.SetRow(LastHandDetailsListView, 1);
            Grid.SetColumn(LastHandDetailsListView, 0);
            Grid.SetColumnSpan(LastHandDetailsListView, 2);
            var lastHandLoader = new LastHandDetailsTemplate { root = this };
            var lastHandTemplate = new DataTemplate(lastHandLoader.LoadDataTemplate);
            lastHandLoader.parentValues = new object[] {
                lastHandTemplate,
                LastHandDetailsListView,
                LastHandDetails,
                contentGrid,
                mainGrid,
                mainLayout,
                this };
            LastHandDetailsListView.ItemTemplate = lastHandTemplate;
            LastHandDetails.Children.Add(LastHandDetailsListView);
            contentGrid.Children.Add(LastHandDetails);

            HandHistoryListGrid = new Grid {
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            Grid.SetRow(HandHistoryListGrid, 1);
            Grid.SetColumn(HandHistoryListGrid, 0);
            Grid.SetColumnSpan(HandHistoryListGrid, 3);
            RelativeLayout.SetWidthConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Height));

            HandHistoryListview = new ListView(ListViewCachingStrategy.RecycleElement) {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.None,
                HasUnevenRows = true
            };
            HandHistoryListview.ItemTapped += HandHistoryListview_ItemTapped;
            HandHistoryListview.Margin = new Thickness(0, 0, 0, 10);
            var handHistoryLoader = new HandHistoryTemplate { root = this };
            var handHistoryTemplate = new DataTemplate(handHistoryLoader.LoadDataTemplate);
            handHistoryLoader.parentValues = new object[] {
                handHistoryTemplate,
                HandHistoryListview,
                HandHistoryListGrid,
                contentGrid,
                mainGrid,
                mainLayout,
                this };
            HandHistoryListview.ItemTemplate = handHistoryTemplate;
            HandHistoryListGrid.Children.Add(HandHistoryListview);
            contentGrid.Children.Add(HandHistoryListGrid);

            lblNoHandsPlayed = new Label {
                Text = "No Hands Played",
                TextColor = Color.White,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                IsVisible = false
            };
            Grid.SetRow(lblNoHandsPlayed, 1);
            Grid.SetColumn(lblNoHandsPlayed, 0);
            Grid.SetColumnSpan(lblNoHandsPlayed, 3);
            contentGrid.Children.Add(lblNoHandsPlayed);

            PageLoader = new LoadingPage {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            Grid.SetRow(PageLoader, 1);
            Grid.SetRowSpan(PageLoader, 2);
            Grid.SetColumn(PageLoader, 0);
            Grid.SetColumnSpan(PageLoader, 3);
            contentGrid.Children.Add(PageLoader);

            mainGrid.Children.Add(contentGrid);
            mainLayout.Children.Add(mainGrid, (Constraint)null);
            Content = mainLayout;
        }
    }
}
