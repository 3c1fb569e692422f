/*
 * Builds the chat settings popup in code and wires each row's taps and the two footer buttons to
 * the class's handlers.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.LanguageHelpers;
using TelviVia.UtilityClasses;

namespace TelviVia.Views.Profile
{
    public partial class ChatSettingPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// The two checkbox images share one cell, and the slide panels overlap the rows below
        /// their own row.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key) => (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);

            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);

            var scaleAnimation = new Rg.Plugins.Popup.Animations.ScaleAnimation
            {
                PositionIn = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center,
                PositionOut = Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };
            Animation = scaleAnimation;
            RelativeLayout layout = new RelativeLayout();

            Grid MainGrid = new Grid()
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };

            MainGrid.SetValue(RelativeLayout.HeightConstraintProperty, Constraint.RelativeToParent(parent => parent.Height));
            MainGrid.SetValue(RelativeLayout.WidthConstraintProperty, Constraint.RelativeToParent(parent => parent.Width));

            MainGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(3, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(94, GridUnitType.Star) });
            MainGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(3, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(20, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(60, GridUnitType.Star) });
            MainGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(20, GridUnitType.Star) });

            Grid innerGrid = new Grid();
            innerGrid.SetValue(Grid.RowProperty, 1);
            innerGrid.SetValue(Grid.ColumnProperty, 1);

            innerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(5, GridUnitType.Star) });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(45, GridUnitType.Star) });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(45, GridUnitType.Star) });
            innerGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(5, GridUnitType.Star) });

            innerGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
            innerGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(25, GridUnitType.Star) });
            innerGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(25, GridUnitType.Star) });
            innerGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(25, GridUnitType.Star) });
            innerGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(25, GridUnitType.Star) });
            innerGrid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });

            Image backgroundImageMenu = new Image
            {
                Source = AnimationCLS.Icon_PopupBackground,
                Aspect = Aspect.Fill
            };
            backgroundImageMenu.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));

            backgroundImageMenu.SetValue(Grid.RowProperty, 0);
            backgroundImageMenu.SetValue(Grid.RowSpanProperty, 6);
            backgroundImageMenu.SetValue(Grid.ColumnProperty, 0);
            backgroundImageMenu.SetValue(Grid.ColumnSpanProperty, 4);
            innerGrid.Children.Add(backgroundImageMenu);

            Image backImage = new Image
            {
                Source = AnimationCLS.Icon_PopupHeader,
                Aspect = Aspect.Fill
            };
            backImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));

            backImage.SetValue(Grid.RowProperty, 0);
            backImage.SetValue(Grid.ColumnProperty, 0);
            backImage.SetValue(Grid.ColumnSpanProperty, 4);
            innerGrid.Children.Add(backImage);

            lblchatheader = new Label
            {
                Text = Translate("lblchatheader"),
                FontSize = Convert.ToDouble("20")
            };
            lblchatheader.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblchatheader.SetValue(Grid.RowProperty, 0);
            lblchatheader.SetValue(Grid.ColumnProperty, 0);
            lblchatheader.SetValue(Grid.ColumnSpanProperty, 4);
            lblchatheader.HorizontalOptions = LayoutOptions.CenterAndExpand;
            lblchatheader.VerticalOptions = LayoutOptions.Center;
            innerGrid.Children.Add(lblchatheader);

            ImgClosePopup = new Image()
            {
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Source = AnimationCLS.Icon_PopupPageClose,
                WidthRequest = 40,
                HeightRequest = 40,
                Margin = new Thickness(5, 5, 5, 9)
            };
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            ImgClosePopup.SetValue(Grid.RowProperty, 0);
            ImgClosePopup.SetValue(Grid.ColumnProperty, 1);
            ImgClosePopup.SetValue(Grid.ColumnSpanProperty, 3);
            TapGestureRecognizer tapGestureCloseButton = new TapGestureRecognizer();
            tapGestureCloseButton.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(tapGestureCloseButton);
            innerGrid.Children.Add(ImgClosePopup);


            ScrollView settingsScroll = new ScrollView()
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 10, 0),
                BackgroundColor = Color.Transparent
            };
            settingsScroll.SetValue(Grid.RowProperty, 1);
            settingsScroll.SetValue(Grid.RowSpanProperty, 4);
            settingsScroll.SetValue(Grid.ColumnProperty, 0);
            settingsScroll.SetValue(Grid.ColumnSpanProperty, 4);


            Grid grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            TapGestureRecognizer tapHideAll = new TapGestureRecognizer();
            tapHideAll.Tapped += HideAllSlides;
            grid.GestureRecognizers.Add(tapHideAll);

            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition() { Height = new GridLength(30) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(50, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(40, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(10, GridUnitType.Star) });

            var tapReset = new TapGestureRecognizer();
            tapReset.Tapped += ResetSetting;
            Image imgReset = new Image
            {
                Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("IconReset"),
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            imgReset.SetValue(Grid.RowProperty, 0);
            imgReset.SetValue(Grid.ColumnProperty, 1);
            imgReset.SetValue(Grid.ColumnSpanProperty, 2);
            imgReset.GestureRecognizers.Add(tapReset);
            grid.Children.Add(imgReset);

            lblDealerchat = new Label
            {
                Text = Translate("lblDealerchat"),
                FontSize = Convert.ToDouble("15")
            };
            lblDealerchat.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblDealerchat.SetValue(Grid.RowProperty, 1);
            lblDealerchat.SetValue(Grid.ColumnProperty, 0);
            lblDealerchat.HorizontalOptions = LayoutOptions.Start;
            lblDealerchat.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(lblDealerchat);

            DealerChatPicker = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView()
            {
                CornerRadius = 1
            };
            DealerChatPicker.SetValue(Grid.RowProperty, 1);
            DealerChatPicker.SetValue(Grid.ColumnProperty, 1);
            DealerChatPicker.SetValue(Grid.ColumnSpanProperty, 2);
            DealerChatPicker.SetBinding(BackgroundColorProperty, "SelectedDealerColor");
            DealerChatPicker.Margin = new Thickness(0, 10, 0, 10);
            var TapDealerChatPicker = new TapGestureRecognizer();
            TapDealerChatPicker.Tapped += OnDealerChatPicker;
            DealerChatPicker.GestureRecognizers.Add(TapDealerChatPicker);
            grid.Children.Add(DealerChatPicker);

            Image ImgDealerChatPicker = new Image
            {
                Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("iconmore"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End
            };
            ImgDealerChatPicker.SetValue(Grid.RowProperty, 1);
            ImgDealerChatPicker.SetValue(Grid.ColumnProperty, 2);
            var TapImgDealerChatPicker = new TapGestureRecognizer();
            TapImgDealerChatPicker.Tapped += OnDealerChatPicker;
            ImgDealerChatPicker.GestureRecognizers.Add(TapImgDealerChatPicker);
            grid.Children.Add(ImgDealerChatPicker);


            lblPlayerchat = new Label
            {
                Text = Translate("lblPlayerchat"),
                FontSize = Convert.ToDouble("15")
            };
            lblPlayerchat.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblPlayerchat.SetValue(Grid.RowProperty, 2);
            lblPlayerchat.SetValue(Grid.ColumnProperty, 0);
            lblPlayerchat.HorizontalOptions = LayoutOptions.Start;
            lblPlayerchat.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(lblPlayerchat);

            PlayerChatPicker = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView()
            {
                CornerRadius = 1
            };
            PlayerChatPicker.SetValue(Grid.RowProperty, 2);
            PlayerChatPicker.SetValue(Grid.ColumnProperty, 1);
            PlayerChatPicker.SetValue(Grid.ColumnSpanProperty, 2);
            PlayerChatPicker.SetBinding(BackgroundColorProperty, "SelectedPlayerColor");
            PlayerChatPicker.Margin = new Thickness(0, 10, 0, 10);
            var TapPlayerChatPicker = new TapGestureRecognizer();
            TapPlayerChatPicker.Tapped += OnPlayerChatPicker;
            PlayerChatPicker.GestureRecognizers.Add(TapPlayerChatPicker);
            grid.Children.Add(PlayerChatPicker);

            Image ImgPlayerChatPicker = new Image
            {
                Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("iconmore"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End
            };
            ImgPlayerChatPicker.SetValue(Grid.RowProperty, 2);
            ImgPlayerChatPicker.SetValue(Grid.ColumnProperty, 2);
            var TapImgPlayerChatPicker = new TapGestureRecognizer();
            TapImgPlayerChatPicker.Tapped += OnPlayerChatPicker;
            ImgPlayerChatPicker.GestureRecognizers.Add(TapImgPlayerChatPicker);
            grid.Children.Add(ImgPlayerChatPicker);


            lblWinText = new Label
            {
                Text = Translate("lblWinText"),
                FontSize = Convert.ToDouble("15")
            };
            lblWinText.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblWinText.SetValue(Grid.RowProperty, 3);
            lblWinText.SetValue(Grid.ColumnProperty, 0);
            lblWinText.HorizontalOptions = LayoutOptions.Start;
            lblWinText.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(lblWinText);

            WinningTextPicker = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView()
            {
                CornerRadius = 1
            };
            WinningTextPicker.SetValue(Grid.RowProperty, 3);
            WinningTextPicker.SetValue(Grid.ColumnProperty, 1);
            WinningTextPicker.SetValue(Grid.ColumnSpanProperty, 2);
            WinningTextPicker.SetBinding(BackgroundColorProperty, "SelectedWinningTextColor");
            WinningTextPicker.Margin = new Thickness(0, 10, 0, 10);
            var TapWinningTextPicker = new TapGestureRecognizer();
            TapWinningTextPicker.Tapped += OnWinningTextPicker;
            WinningTextPicker.GestureRecognizers.Add(TapWinningTextPicker);
            grid.Children.Add(WinningTextPicker);

            Image ImgWinningTextPicker = new Image
            {
                Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("iconmore"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End
            };
            ImgWinningTextPicker.SetValue(Grid.RowProperty, 3);
            ImgWinningTextPicker.SetValue(Grid.ColumnProperty, 2);
            var TapImgWinningTextPicker = new TapGestureRecognizer();
            TapImgWinningTextPicker.Tapped += OnWinningTextPicker;
            ImgWinningTextPicker.GestureRecognizers.Add(TapImgWinningTextPicker);
            grid.Children.Add(ImgWinningTextPicker);

            lblfontsize = new Label
            {
                Text = Translate("lblfontsize"),
                FontSize = Convert.ToDouble("15")
            };
            lblfontsize.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblfontsize.SetValue(Grid.RowProperty, 4);
            lblfontsize.SetValue(Grid.ColumnProperty, 0);
            lblfontsize.HorizontalOptions = LayoutOptions.Start;
            lblfontsize.VerticalOptions = LayoutOptions.Center;
            grid.Children.Add(lblfontsize);

            FontSizePicker = new RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView()
            {
                CornerRadius = 1,
                BackgroundColor = Color.White,
                Margin = new Thickness(0, 10, 0, 10)
            };
            FontSizePicker.SetValue(Grid.RowProperty, 4);
            FontSizePicker.SetValue(Grid.ColumnProperty, 1);
            FontSizePicker.SetValue(Grid.ColumnSpanProperty, 2);
            var TapFontSizePicker = new TapGestureRecognizer();
            TapFontSizePicker.Tapped += OnFontSizePicker;
            FontSizePicker.GestureRecognizers.Add(TapFontSizePicker);
            grid.Children.Add(FontSizePicker);


            Label lblFontSize = new Label
            {
                TextColor = Color.Black,
                FontSize = Convert.ToDouble("15"),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
            };
            lblFontSize.SetValue(Grid.RowProperty, 4);
            lblFontSize.SetValue(Grid.ColumnProperty, 1);
            lblFontSize.Margin = new Thickness(0, 0, 15, 0);
            lblFontSize.SetBinding(Label.TextProperty, "ChatFontSizeText");
            var TapShowFontSizeText = new TapGestureRecognizer();
            TapShowFontSizeText.Tapped += OnFontSizePicker;
            lblFontSize.GestureRecognizers.Add(TapShowFontSizeText);
            grid.Children.Add(lblFontSize);


            Image ImgFontSizePicker = new Image
            {
                Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("iconmore"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 25,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.End
            };
            ImgFontSizePicker.SetValue(Grid.RowProperty, 4);
            ImgFontSizePicker.SetValue(Grid.ColumnProperty, 2);
            var TapImgFontSizePicker = new TapGestureRecognizer();
            TapImgFontSizePicker.Tapped += OnFontSizePicker;
            ImgFontSizePicker.GestureRecognizers.Add(TapImgFontSizePicker);
            grid.Children.Add(ImgFontSizePicker);


            Uncheck = new Image
            {
                Margin = new Thickness(2),
                Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("CheckBox1"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Opacity = 1,
                WidthRequest = 35,
                HeightRequest = 35
            };
            Uncheck.SetValue(Grid.RowProperty, 5);
            Uncheck.SetValue(Grid.ColumnProperty, 0);
            var uncheckTap = new TapGestureRecognizer();
            uncheckTap.Tapped += OnDisableEmo;
            Uncheck.GestureRecognizers.Add(uncheckTap);
            grid.Children.Add(Uncheck);

            Check = new Image
            {
                Margin = new Thickness(2),
                Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("CheckBox2"),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Opacity = 1,
                WidthRequest = 35,
                HeightRequest = 35
            };
            Check.SetValue(Grid.RowProperty, 5);
            Check.SetValue(Grid.ColumnProperty, 0);
            var checkTap = new TapGestureRecognizer();
            checkTap.Tapped += OnDisableEmo;
            Check.GestureRecognizers.Add(checkTap);
            grid.Children.Add(Check);

            lblDisableEmo = new Label
            {
                Text = Translate("lblDisableEmo"),
                FontSize = Convert.ToDouble("13")
            };
            lblDisableEmo.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblDisableEmo.SetValue(Grid.RowProperty, 5);
            lblDisableEmo.SetValue(Grid.ColumnProperty, 0);
            lblDisableEmo.SetValue(Grid.ColumnSpanProperty, 2);
            lblDisableEmo.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblDisableEmo.VerticalOptions = LayoutOptions.Center;
            lblDisableEmo.Margin = new Thickness(40, 0, 0, 0);
            var DisableEmo = new TapGestureRecognizer();
            DisableEmo.Tapped += OnDisableEmo;
            lblDisableEmo.GestureRecognizers.Add(DisableEmo);
            grid.Children.Add(lblDisableEmo);



            ColorPickerSlide1 = new Menu.DealerColorPicker();
            ColorPickerSlide1.SetValue(Grid.RowProperty, 2);
            ColorPickerSlide1.SetValue(Grid.RowSpanProperty, 4);
            ColorPickerSlide1.SetValue(Grid.ColumnProperty, 1);
            ColorPickerSlide1.SetValue(Grid.ColumnSpanProperty, 2);
            ColorPickerSlide1.SetValue(WidthRequestProperty, 150d);
            ColorPickerSlide1.SetValue(HeightRequestProperty, 170d);
            ColorPickerSlide1.HorizontalOptions = LayoutOptions.Start;
            ColorPickerSlide1.VerticalOptions = LayoutOptions.Start;
            grid.Children.Add(ColorPickerSlide1);

            ColorPickerSlide2 = new Menu.PlayerColorPicker();
            ColorPickerSlide2.SetValue(Grid.RowProperty, 3);
            ColorPickerSlide2.SetValue(Grid.RowSpanProperty, 5);
            ColorPickerSlide2.SetValue(Grid.ColumnProperty, 1);
            ColorPickerSlide2.SetValue(Grid.ColumnSpanProperty, 2);
            ColorPickerSlide2.SetValue(WidthRequestProperty, 150d);
            ColorPickerSlide2.SetValue(HeightRequestProperty, 170d);
            ColorPickerSlide2.HorizontalOptions = LayoutOptions.Start;
            ColorPickerSlide2.VerticalOptions = LayoutOptions.Start;
            grid.Children.Add(ColorPickerSlide2);

            ColorPickerSlide3 = new Menu.WinningTextColorPicker();
            ColorPickerSlide3.SetValue(Grid.RowProperty, 4);
            ColorPickerSlide3.SetValue(Grid.RowSpanProperty, 5);
            ColorPickerSlide3.SetValue(Grid.ColumnProperty, 1);
            ColorPickerSlide3.SetValue(Grid.ColumnSpanProperty, 2);
            ColorPickerSlide3.SetValue(WidthRequestProperty, 150d);
            ColorPickerSlide3.SetValue(HeightRequestProperty, 170d);
            ColorPickerSlide3.HorizontalOptions = LayoutOptions.Start;
            ColorPickerSlide3.VerticalOptions = LayoutOptions.Start;
            grid.Children.Add(ColorPickerSlide3);


            FontSizeSLide = new Menu.FontSizeSlide();
            FontSizeSLide.SetValue(Grid.RowProperty, 5);
            FontSizeSLide.SetValue(Grid.RowSpanProperty, 4);
            FontSizeSLide.SetValue(Grid.ColumnProperty, 1);
            FontSizeSLide.SetValue(Grid.ColumnSpanProperty, 2);
            FontSizeSLide.SetValue(WidthRequestProperty, 150d);
            FontSizeSLide.SetValue(HeightRequestProperty, 90d);
            FontSizeSLide.HorizontalOptions = LayoutOptions.Start;
            FontSizeSLide.VerticalOptions = LayoutOptions.Start;
            FontSizeSLide.FontSizeCommand += FontSizeCommand;
            grid.Children.Add(FontSizeSLide);



            settingsScroll.Content = grid;

            innerGrid.Children.Add(settingsScroll);

            ImgFooterBG = new Image
            {
                Source = AnimationCLS.Icon_PopupFooter,
                Aspect = Aspect.Fill,
                Margin = new Thickness(1)
            };
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            ImgFooterBG.SetValue(Grid.RowProperty, 5);
            ImgFooterBG.SetValue(Grid.ColumnProperty, 0);
            ImgFooterBG.SetValue(Grid.ColumnSpanProperty, 4);
            innerGrid.Children.Add(ImgFooterBG);


            LblBack = new ActionButton.SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                RegularSource = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("BtnBlank"),
                WidthRequest = 164,
                HeightRequest = 40,
                LabelText = Translate("LblBack"),
                RegularScale = 1,
                PressedScale = 0.9
            };
            LblBack.SetValue(Grid.RowProperty, 5);
            LblBack.SetValue(Grid.ColumnProperty, 1);
            LblBack.Completed += CancelHandle_TouchCompleted;
            innerGrid.Children.Add(LblBack);

            lblSaveButton = new ActionButton.SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                RegularSource = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("BtnBlank"),
                WidthRequest = 164,
                HeightRequest = 40,
                LabelText = Translate("lblSaveButton"),
                RegularScale = 1,
                PressedScale = 0.9
            };
            lblSaveButton.SetValue(Grid.RowProperty, 5);
            lblSaveButton.SetValue(Grid.ColumnProperty, 2);
            lblSaveButton.Completed += Handle_TouchCompleted;
            innerGrid.Children.Add(lblSaveButton);

            MainGrid.Children.Add(innerGrid);

            ((System.Collections.Generic.ICollection<View>)layout.Children).Add(MainGrid);

            Content = layout;
        }
    }
}
