/*
 * Builds the theme settings popup in code. A star-sized frame holds a header, a scroll area with
 * three two-column FlowListViews (table, face card, back card), each with a reset icon, and footer
 * Back and Save buttons. Taps are routed to the class's handler methods.
 */
using DLToolkit.Forms.Controls;
using TelviVia.LanguageHelpers;
using TelviVia.UtilityClasses;
using TelviVia.Views.ActionButton;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Profile {

    public partial class ThemeSettingPopupPage : global::Rg.Plugins.Popup.Pages.PopupPage {

        /// <summary>
        /// Builds the popup in code; Translate runs once here, so heading and button texts do not
        /// follow a later language change until the page is rebuilt.
        /// </summary>
        private void InitializeComponent() {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            BackgroundColor = new Color(0.027450980618596077, 0.0313725508749485, 0.03921568766236305, 0.6000000238418579);
            Animation = new ScaleAnimation {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1d,
                ScaleOut = 1d,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var popupScroll = new ScrollView();
            var relativeLayout = new RelativeLayout();

            var frameGrid = new Grid { RowSpacing = 0d, ColumnSpacing = 0d };
            RelativeLayout.SetHeightConstraint(frameGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(frameGrid, Constraint.RelativeToParent(parent => parent.Width));
            frameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            frameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            frameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            frameGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            frameGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(84, GridUnitType.Star) });
            frameGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });

            var contentGrid = new Grid();
            Grid.SetRow(contentGrid, 1);
            Grid.SetColumn(contentGrid, 1);
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var backgroundImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 3);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 4);
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            contentGrid.Children.Add(backgroundImage);

            var headerImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(headerImage, 0);
            Grid.SetColumn(headerImage, 0);
            Grid.SetColumnSpan(headerImage, 4);
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            contentGrid.Children.Add(headerImage);

            lblThemeSettHdr = new Label();
            Grid.SetRow(lblThemeSettHdr, 0);
            Grid.SetColumn(lblThemeSettHdr, 0);
            Grid.SetColumnSpan(lblThemeSettHdr, 4);
            lblThemeSettHdr.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblThemeSettHdr.HorizontalOptions = LayoutOptions.CenterAndExpand;
            lblThemeSettHdr.VerticalOptions = LayoutOptions.Center;
            lblThemeSettHdr.Text = Translate("lblThemeSettHdr");
            lblThemeSettHdr.FontSize = 20d;
            contentGrid.Children.Add(lblThemeSettHdr);

            ImgClosePopup = new Image {
                WidthRequest = 40d,
                HeightRequest = 40d,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5d, 5d, 5d, 9d)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 1);
            Grid.SetColumnSpan(ImgClosePopup, 3);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            contentGrid.Children.Add(ImgClosePopup);

            var themeScroll = new ScrollView();
            Grid.SetRow(themeScroll, 1);
            Grid.SetColumn(themeScroll, 1);
            Grid.SetColumnSpan(themeScroll, 2);

            var tableGrid = new Grid { ColumnSpacing = 0d, RowSpacing = 0d };
            tableGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            tableGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(460) });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(250) });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            tableGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(240) });

            var resetAllImage = new Image {
                Source = ImageSource.FromFile("IconResetAll"),
                WidthRequest = 40d,
                HeightRequest = 40d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(resetAllImage, 0);
            Grid.SetColumn(resetAllImage, 0);
            Grid.SetColumnSpan(resetAllImage, 2);
            var resetTapGestureRecognizer = new TapGestureRecognizer();
            resetTapGestureRecognizer.Tapped += OnResetTapClick;
            resetAllImage.GestureRecognizers.Add(resetTapGestureRecognizer);
            tableGrid.Children.Add(resetAllImage);

            var tableLabelBackground = new Image {
                Source = ImageSource.FromFile("label_bg"),
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.Fill
            };
            Grid.SetRow(tableLabelBackground, 1);
            Grid.SetColumn(tableLabelBackground, 0);
            Grid.SetColumnSpan(tableLabelBackground, 2);
            tableGrid.Children.Add(tableLabelBackground);

            lbltable = new Label {
                Text = Translate("lbltable"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14d,
                TextColor = Color.White,
                Margin = new Thickness(10d, 0d, 0d, 0d)
            };
            Grid.SetRow(lbltable, 1);
            Grid.SetColumn(lbltable, 0);
            Grid.SetColumnSpan(lbltable, 2);
            tableGrid.Children.Add(lbltable);

            var tableResetImage = new Image {
                Source = ImageSource.FromFile("IconReset"),
                WidthRequest = 25d,
                HeightRequest = 25d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(tableResetImage, 1);
            Grid.SetColumn(tableResetImage, 0);
            var ImgOnResetTableItems_TapGestureRecognizer = new TapGestureRecognizer();
            ImgOnResetTableItems_TapGestureRecognizer.Tapped += OnTableResetClick;
            tableResetImage.GestureRecognizers.Add(ImgOnResetTableItems_TapGestureRecognizer);
            tableGrid.Children.Add(tableResetImage);

            TableItemList = new FlowListView {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(TableItemList, 2);
            Grid.SetColumn(TableItemList, 0);
            Grid.SetColumnSpan(TableItemList, 2);
            TableItemList.FlowItemTapped += ItemTapped;
            var tableItemsTemplate = new TableItemsCLSDataTemplate();
            var gridTableItems_DataTemplate = new DataTemplate(tableItemsTemplate.LoadDataTemplate);
            tableItemsTemplate.parentValues = new object[] {
                gridTableItems_DataTemplate,
                TableItemList,
                tableGrid,
                themeScroll,
                contentGrid,
                frameGrid,
                relativeLayout,
                popupScroll,
                this };
            tableItemsTemplate.root = this;
            TableItemList.FlowColumnTemplate = gridTableItems_DataTemplate;
            tableGrid.Children.Add(TableItemList);

            var faceCardLabelBackground = new Image {
                Source = ImageSource.FromFile("label_bg"),
                Aspect = Aspect.Fill
            };
            Grid.SetRow(faceCardLabelBackground, 3);
            Grid.SetColumn(faceCardLabelBackground, 0);
            Grid.SetColumnSpan(faceCardLabelBackground, 2);
            tableGrid.Children.Add(faceCardLabelBackground);

            lblFacecard = new Label {
                Text = Translate("lblFacecard"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14d,
                TextColor = Color.White,
                Margin = new Thickness(10d, 0d, 0d, 0d)
            };
            Grid.SetRow(lblFacecard, 3);
            Grid.SetColumn(lblFacecard, 0);
            Grid.SetColumnSpan(lblFacecard, 2);
            tableGrid.Children.Add(lblFacecard);

            var faceCardResetImage = new Image {
                Source = ImageSource.FromFile("IconReset"),
                WidthRequest = 25d,
                HeightRequest = 25d,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(18d, 0d, -18d, 0d)
            };
            Grid.SetRow(faceCardResetImage, 3);
            Grid.SetColumn(faceCardResetImage, 0);
            var ImgOnResetFacecardItems_TapGestureRecognizer = new TapGestureRecognizer();
            ImgOnResetFacecardItems_TapGestureRecognizer.Tapped += OnFaceCardResetClick;
            faceCardResetImage.GestureRecognizers.Add(ImgOnResetFacecardItems_TapGestureRecognizer);
            tableGrid.Children.Add(faceCardResetImage);

            FaceCardItemList = new FlowListView {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(FaceCardItemList, 4);
            Grid.SetColumn(FaceCardItemList, 0);
            Grid.SetColumnSpan(FaceCardItemList, 2);
            FaceCardItemList.FlowItemTapped += FaceCardTapped;
            var faceCardItemsTemplate = new FacecardItemsCLSTemplate();
            var gridFacecardItems_DataTemplate = new DataTemplate(faceCardItemsTemplate.LoadDataTemplate);
            faceCardItemsTemplate.parentValues = new object[] {
                gridFacecardItems_DataTemplate,
                FaceCardItemList,
                tableGrid,
                themeScroll,
                contentGrid,
                frameGrid,
                relativeLayout,
                popupScroll,
                this };
            faceCardItemsTemplate.root = this;
            FaceCardItemList.FlowColumnTemplate = gridFacecardItems_DataTemplate;
            tableGrid.Children.Add(FaceCardItemList);

            var backCardLabelBackground = new Image {
                Source = ImageSource.FromFile("label_bg"),
                Aspect = Aspect.Fill
            };
            Grid.SetRow(backCardLabelBackground, 5);
            Grid.SetColumn(backCardLabelBackground, 0);
            Grid.SetColumnSpan(backCardLabelBackground, 2);
            tableGrid.Children.Add(backCardLabelBackground);

            lblBackcard = new Label {
                Text = Translate("lblBackcard"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14d,
                TextColor = Color.White,
                Margin = new Thickness(10d, 0d, 0d, 0d)
            };
            Grid.SetRow(lblBackcard, 5);
            Grid.SetColumn(lblBackcard, 0);
            Grid.SetColumnSpan(lblBackcard, 2);
            tableGrid.Children.Add(lblBackcard);

            var backCardResetImage = new Image {
                Source = ImageSource.FromFile("IconReset"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 25d,
                HeightRequest = 25d,
                Margin = new Thickness(18d, 0d, -18d, 0d)
            };
            Grid.SetRow(backCardResetImage, 5);
            Grid.SetColumn(backCardResetImage, 0);
            var ImgOnResetBackItems_TapGestureRecognizer = new TapGestureRecognizer();
            ImgOnResetBackItems_TapGestureRecognizer.Tapped += OnBackCardResetClick;
            backCardResetImage.GestureRecognizers.Add(ImgOnResetBackItems_TapGestureRecognizer);
            tableGrid.Children.Add(backCardResetImage);

            BackCardItemList = new FlowListView {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(BackCardItemList, 6);
            Grid.SetColumn(BackCardItemList, 0);
            Grid.SetColumnSpan(BackCardItemList, 2);
            BackCardItemList.FlowItemTapped += BackCardTapped;
            var backCardItemsTemplate = new BackcardItemsCLSTemplate();
            var grdcardItems_DataTemplate = new DataTemplate(backCardItemsTemplate.LoadDataTemplate);
            backCardItemsTemplate.parentValues = new object[] {
                grdcardItems_DataTemplate,
                BackCardItemList,
                tableGrid,
                themeScroll,
                contentGrid,
                frameGrid,
                relativeLayout,
                popupScroll,
                this };
            backCardItemsTemplate.root = this;
            BackCardItemList.FlowColumnTemplate = grdcardItems_DataTemplate;
            tableGrid.Children.Add(BackCardItemList);

            themeScroll.Content = tableGrid;
            contentGrid.Children.Add(themeScroll);

            ImgFooterBG = new Image {
                Aspect = Aspect.Fill,
                Margin = new Thickness(1d)
            };
            Grid.SetRow(ImgFooterBG, 2);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 4);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            contentGrid.Children.Add(ImgFooterBG);

            LblBack = new SubmitImage {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164d,
                HeightRequest = 40d
            };
            Grid.SetRow(LblBack, 2);
            Grid.SetColumn(LblBack, 1);
            LblBack.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            LblBack.LabelText = Translate("LblBack");
            LblBack.SetValue(SubmitImage.RegularScaleProperty, 1d);
            LblBack.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            LblBack.Completed += CancelHandle_TouchCompleted;
            contentGrid.Children.Add(LblBack);

            lblSaveButton = new SubmitImage {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164d,
                HeightRequest = 40d
            };
            Grid.SetRow(lblSaveButton, 2);
            Grid.SetColumn(lblSaveButton, 2);
            lblSaveButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            lblSaveButton.LabelText = Translate("lblSaveButton");
            lblSaveButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
            lblSaveButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            lblSaveButton.Completed += Handle_TouchCompleted;
            contentGrid.Children.Add(lblSaveButton);

            frameGrid.Children.Add(contentGrid);
            ((System.Collections.Generic.ICollection<View>)relativeLayout.Children).Add(frameGrid);
            popupScroll.Content = relativeLayout;
            Content = popupScroll;
        }

        /// <summary>
        /// Calls the markup extension directly, passing a null service provider.
        /// </summary>
        private static string Translate(string key) {
            // The cast gives access to ProvideValue outside XAML; the result is cast to string, so
            // the extension must return a string for the key.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
