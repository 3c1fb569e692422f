/*
 * Builds a bounty-information popup entirely in code and fills it from the web API. Caption labels
 * get fixed translated text. Value labels bind to properties of whatever object becomes the
 * BindingContext. The constructor that takes an ID starts PopulateDetails without awaiting it, so
 * the popup appears blank and its values appear once the details object is assigned. The close
 * image and the OK button both end in ClosepopUp.
 */
namespace TelviVia.Views.GlobalTournaments
{
    using System;
    using Rg.Plugins.Popup.Animations;
    using Rg.Plugins.Popup.Enums;
    using Rg.Plugins.Popup.Pages;
    using TelviVia.LanguageHelpers;
    using TelviVia.UtilityClasses;
    using TelviVia.Views.ActionButton;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BountyTournamentInfo : PopupPage
    {
        private Label LblBountyInfo;
        private Image ImgClosePopup;
        private Label LblBountyType;
        private Label LblBountyTypeTxt;
        private Label LblBountyFees;
        private Label LblBountyFeesTxt;
        private Label LblBountyPlayer;
        private Label LblBountyPlayerTxt;
        private Label LblBountyPool;
        private Label LblBountyPoolTxt;
        private Label LblBountyDescription;
        private Label LblBountyDescriptionTxt;
        private Image ImgFooterBG;
        private SubmitImage lblOK;

        public BountyTournamentInfo()
        {
            InitializeComponent();
            this.CloseWhenBackgroundIsClicked = false;
        }
        /// <summary>
        /// PopulateDetails is async void and is not awaited, so this constructor returns before any
        /// data has arrived.
        /// </summary>
        public BountyTournamentInfo(int BountyID)
        {
            InitializeComponent();
            this.CloseWhenBackgroundIsClicked = false;
            PopulateDetails(BountyID);
        }
        private void OnBtnClosePopup(object sender, EventArgs e)
        {
            ClosepopUp();
        }

        public void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs e)
        {
            ClosepopUp();
        }

        /// <summary>
        /// The outer grid's 25/50/25 star rows and 5/90/5 star columns keep the popup in the middle
        /// half of the height and 90% of the width. Inside it, fixed 50-unit header and footer rows
        /// frame a star-sized scrolling body.
        /// </summary>
        private void InitializeComponent()
        {
            this.CloseWhenBackgroundIsClicked = false;
            this.HasKeyboardOffset = false;
            this.Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SpringOut,
                HasBackgroundAnimation = true
            };

            var mainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));
            mainGrid.ColumnDefinitions.Add(StarColumn(5));
            mainGrid.ColumnDefinitions.Add(StarColumn(90));
            mainGrid.ColumnDefinitions.Add(StarColumn(5));
            mainGrid.RowDefinitions.Add(StarRow(25));
            mainGrid.RowDefinitions.Add(StarRow(50));
            mainGrid.RowDefinitions.Add(StarRow(25));

            var popupGrid = new Grid { RowSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.ColumnDefinitions.Add(StarColumn(20));
            popupGrid.ColumnDefinitions.Add(StarColumn(60));
            popupGrid.ColumnDefinitions.Add(StarColumn(20));
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            popupGrid.RowDefinitions.Add(StarRow(100));
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var backgroundImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 3);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 3);
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            popupGrid.Children.Add(backgroundImage);

            var headerImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(headerImage, 0);
            Grid.SetColumn(headerImage, 0);
            Grid.SetColumnSpan(headerImage, 3);
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            popupGrid.Children.Add(headerImage);

            LblBountyInfo = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromRgb(185, 185, 185),
                Text = Translate("LblBountyInfo"),
                FontSize = 20
            };
            Grid.SetRow(LblBountyInfo, 0);
            Grid.SetColumn(LblBountyInfo, 1);
            popupGrid.Children.Add(LblBountyInfo);

            ImgClosePopup = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 1);
            Grid.SetColumnSpan(ImgClosePopup, 2);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(ImgClosePopup);

            var detailsScroll = new ScrollView();
            Grid.SetRow(detailsScroll, 1);
            Grid.SetColumn(detailsScroll, 0);
            Grid.SetColumnSpan(detailsScroll, 3);

            var detailsGrid = new Grid { RowSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(detailsGrid, 1);
            Grid.SetColumn(detailsGrid, 1);
            detailsGrid.ColumnDefinitions.Add(StarColumn(2));
            detailsGrid.ColumnDefinitions.Add(StarColumn(10));
            detailsGrid.ColumnDefinitions.Add(StarColumn(19));
            detailsGrid.ColumnDefinitions.Add(StarColumn(19));
            detailsGrid.ColumnDefinitions.Add(StarColumn(10));
            detailsGrid.ColumnDefinitions.Add(StarColumn(19));
            detailsGrid.ColumnDefinitions.Add(StarColumn(19));
            detailsGrid.ColumnDefinitions.Add(StarColumn(2));
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(150) });

            LblBountyType = CreateCaptionLabel("LblBountyType", 0, 1, 3, true);
            detailsGrid.Children.Add(LblBountyType);
            LblBountyTypeTxt = CreateValueLabel("BountyType", 0, 3, 4, true);
            detailsGrid.Children.Add(LblBountyTypeTxt);

            LblBountyFees = CreateCaptionLabel("LblBountyFees", 1, 1, 3, true);
            detailsGrid.Children.Add(LblBountyFees);
            LblBountyFeesTxt = CreateValueLabel("BountyFees", 1, 3, 4, true);
            detailsGrid.Children.Add(LblBountyFeesTxt);

            LblBountyPlayer = CreateCaptionLabel("LblBountyPlayer", 2, 1, 3, false);
            detailsGrid.Children.Add(LblBountyPlayer);
            LblBountyPlayerTxt = CreateValueLabel("BountyPlayer", 2, 3, 4, false);
            detailsGrid.Children.Add(LblBountyPlayerTxt);

            LblBountyPool = CreateCaptionLabel("LblBountyPool", 2, 1, 3, false);
            detailsGrid.Children.Add(LblBountyPool);
            LblBountyPoolTxt = CreateValueLabel("BountyPool", 2, 3, 4, false);
            detailsGrid.Children.Add(LblBountyPoolTxt);

            LblBountyDescription = CreateCaptionLabel("LblBountyDescription", 3, 1, 4, true);
            detailsGrid.Children.Add(LblBountyDescription);

            LblBountyDescriptionTxt = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                FontSize = 15
            };
            LblBountyDescriptionTxt.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            LblBountyDescriptionTxt.SetBinding(Label.TextProperty, "BountyDesc");
            Grid.SetRow(LblBountyDescriptionTxt, 4);
            Grid.SetColumn(LblBountyDescriptionTxt, 1);
            Grid.SetColumnSpan(LblBountyDescriptionTxt, 6);
            detailsGrid.Children.Add(LblBountyDescriptionTxt);

            detailsScroll.Content = detailsGrid;
            popupGrid.Children.Add(detailsScroll);

            ImgFooterBG = new Image { Aspect = Aspect.Fill, Margin = new Thickness(1) };
            Grid.SetRow(ImgFooterBG, 2);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 3);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            popupGrid.Children.Add(ImgFooterBG);

            lblOK = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40,
                LabelText = Translate("lblOK")
            };
            Grid.SetRow(lblOK, 2);
            Grid.SetColumn(lblOK, 1);
            lblOK.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            lblOK.SetValue(SubmitImage.RegularScaleProperty, 1d);
            lblOK.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            lblOK.Completed += Handle_TouchCompleted;
            popupGrid.Children.Add(lblOK);

            mainGrid.Children.Add(popupGrid);

            var mainLayout = new RelativeLayout();
            mainLayout.Children.Add(mainGrid, widthConstraint: Constraint.RelativeToParent(parent => parent.Width));

            this.Content = new ScrollView { Content = mainLayout };
        }

        /// <summary>
        /// Makes a translated caption. The bounty player and pool captions both use row 2 and start
        /// hidden, so showing both makes them overlap.
        /// </summary>
        /// <summary>
        /// Loads the bounty's type, fee, players, pool and description from the web API and
        /// shows them.
        /// </summary>
        private async void PopulateDetails(int BountyID)
        {
            try
            {
                Models.TourneyLobbyFilter filter = new Models.TourneyLobbyFilter { BountyID = BountyID.ToString(), UserId = App.objMainUserViewModel.UserId };
                string response = await WebCall.WebServiceCall.GetDataFromAPI("GetBountyDetails", filter);
                // A null response leaves the BindingContext null, so every bound value label shows
                // empty.
                Models.BountyDetails details = response == null ? null : Newtonsoft.Json.JsonConvert.DeserializeObject<Models.BountyDetails>(response);
                // Marshals the assignment onto the UI thread, where the bound labels refresh.
                Device.BeginInvokeOnMainThread(() => BindingContext = details);
            }
            catch (Exception ex)
            {
                // Failures are only logged; the popup stays open with empty values.
                ModCommon.TraceLog("Error BountyTournamentInfo-PopulateDetails " + ex.Message);
            }
        }

        /// <summary>
        /// Closes this popup.
        /// </summary>
        private async void ClosepopUp()
        {
            try
            {
                // Removal happens only while this page is still on the popup stack. A second tap
                // after the page is already gone therefore does nothing.
                if (System.Linq.Enumerable.Contains(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack, this))
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BountyTournamentInfo-ClosepopUp " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a caption whose text is translated once, at creation, and placed at the given
        /// grid cell.
        /// </summary>
        private static Label CreateCaptionLabel(string translationKey, int row, int column, int columnSpan, bool isVisible)
        {
            var label = new Label
            {
                IsVisible = isVisible,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 15
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            label.Text = Translate(translationKey);
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            Grid.SetColumnSpan(label, columnSpan);
            return label;
        }

        /// <summary>
        /// Builds a value label whose text follows bindingPath on the BindingContext. It has a
        /// 5-unit left margin to separate it from its caption.
        /// </summary>
        private static Label CreateValueLabel(string bindingPath, int row, int column, int columnSpan, bool isVisible)
        {
            var label = new Label
            {
                IsVisible = isVisible,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 15,
                Margin = new Thickness(5, 0, 0, 0)
            };
            label.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            label.SetBinding(Label.TextProperty, bindingPath);
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            Grid.SetColumnSpan(label, columnSpan);
            return label;
        }

        /// <summary>
        /// Proportional widths: siblings of 20, 60 and 20 take 20%, 60% and 20% of the space.
        /// </summary>
        private static ColumnDefinition StarColumn(double value)
        {
            return new ColumnDefinition { Width = new GridLength(value, GridUnitType.Star) };
        }

        private static RowDefinition StarRow(double value)
        {
            return new RowDefinition { Height = new GridLength(value, GridUnitType.Star) };
        }

        private static string Translate(string key)
        {
            // Resolves the key through the markup extension directly, passing no service provider.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
