/*
 * Builds the table's overlay controls in code and places each one in column 0 of MainGridLayout: a
 * sponsor logo, a chat icon, an optional slider button, ten hidden emoji images and the betting
 * and action controls. Each method creates its views, attaches tap or control events that forward
 * to handler methods elsewhere on the page, sets grid position and adds the view to the grid.
 * Views added later in the same cell draw above earlier ones, so the order of these calls and of
 * the adds inside them decides what covers what. Image sources come either from bundled files or
 * from bindings to properties on the page's binding context.
 */
using System;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables.SubViews;
using Xamarin.Forms;

namespace TelviVia.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Creates the sponsor logo, chat icon and slider button. Each call creates new images and
        /// subscribes another lambda to the shared recognizers, so calling it twice leaves two
        /// images and two tap handlers per recognizer. Any exception is logged to the trace log and
        /// the console and then swallowed; views added before the failure stay in the grid.
        /// </summary>
        public void ChatAndMenuIcon()
        {
            try
            {
                // The lambda ignores sender and event arguments and only calls
                // OnSponserLogoTapped.
                SponserLogoRecognizer.Tapped += (sender, e) =>
                {
                    OnSponserLogoTapped();
                };
                // The fixed 250 by 80 size is centred across the grid area rather than offset by
                // display scale.
                this.SponserLogo = new Image
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    WidthRequest = 250,
                    HeightRequest = 80
                };
                SponserLogo.GestureRecognizers.Add(SponserLogoRecognizer);
                // The binding reads the "SponserLogo" property from the page's binding context and
                // passes it through sponsorLogoConverter as the converter before it reaches Source.
                SponserLogo.SetBinding(Image.SourceProperty, new Binding("SponserLogo", BindingMode.Default, this.sponsorLogoConverter));
                // Row 0 with span 2 spans rows 0 and 1, so the view centres over both rows instead
                // of a single row.
                Grid.SetRow(SponserLogo, 0);
                Grid.SetRowSpan(SponserLogo, 2);
                Grid.SetColumn(SponserLogo, 0);

                MainGridLayout.Children.Add(SponserLogo);

                ChatIconRecognizer.Tapped += (sender, e) =>
                {
                    OnChatPopupClick();
                };

                SloderIconRecognizer.Tapped += (sender, e) =>
                {
                    SliderOpenClose();
                };

                // The translations shift the icon away from the centre and are scaled to the
                // display and rounded to one decimal. For example, with DisplayScaleX 1.25 the X
                // offset is Math.Round(137.5, 1) = 137.5, and with DisplayScaleY 0.9 the Y offset
                // is 153.
                this.IconChat = new Image { Source = ImageSource.FromFile("chat.png"), WidthRequest = 35, HeightRequest = 35, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, TranslationX = Math.Round(App.DisplayScaleX * 110, 1), TranslationY = Math.Round(App.DisplayScaleY * 170, 1) };
                IconChat.GestureRecognizers.Add(ChatIconRecognizer);
                Grid.SetRow(IconChat, 0);
                Grid.SetRowSpan(IconChat, 2);
                Grid.SetColumn(IconChat, 0);

                MainGridLayout.Children.Add(IconChat);

                // On these three Omaha table variants the chat icon sits higher, at a scaled
                // offset of 135 instead of 170.
                if (IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7)
                {
                    IconChat.TranslationY = Math.Round(App.DisplayScaleY * 135, 1);
                }


                // The slider button is only created for users who are not play-money users, so
                // imgSlider stays unassigned for play-money users and code using it must allow for
                // that.
                if (!ModCommon.IsPlayMoneyUser)
                {
                    // Anchored at the left edge with a small scaled inset of 5, so its position
                    // does not depend on the grid width.
                    this.imgSlider = new Image { Source = ImageSource.FromFile("slider_panel_btn.png"), WidthRequest = 50, HeightRequest = 50, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, TranslationX = Math.Round(App.DisplayScaleX * 5, 1), TranslationY = Math.Round(App.DisplayScaleY * 160, 1) };
                    imgSlider.GestureRecognizers.Add(SloderIconRecognizer);

                    Grid.SetRow(imgSlider, 0);
                    Grid.SetRowSpan(imgSlider, 2);
                    Grid.SetColumn(imgSlider, 0);

                    MainGridLayout.Children.Add(imgSlider);
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameTable ChatAndMenuIcon : " + e.Message);
                ModCommon.ConsoleWriteLine("Error GameTable ChatAndMenuIcon : " + e.Message);
            }
        }

        /// <summary>
        /// Adds ten identical 50 by 50 images, all hidden and centred in the same spot. Each one
        /// has its Source bound to its own EmojiMoverSrc1 to EmojiMoverSrc10 property with the
        /// default mode and no converter. Nothing here makes them visible; they appear only when
        /// IsVisible is set on them later. EmojiMover10 is added last, so it draws above the other
        /// nine where they overlap.
        /// </summary>
        public void EmojiMover()
        {
            this.EmojiMover1 = new Image { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50 };
            EmojiMover1.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc1"));
            Grid.SetRow(EmojiMover1, 0);
            Grid.SetRowSpan(EmojiMover1, 2);
            Grid.SetColumn(EmojiMover1, 0);

            MainGridLayout.Children.Add(EmojiMover1);

            this.EmojiMover2 = new Image { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50 };
            EmojiMover2.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc2"));
            Grid.SetRow(EmojiMover2, 0);
            Grid.SetRowSpan(EmojiMover2, 2);
            Grid.SetColumn(EmojiMover2, 0);
            MainGridLayout.Children.Add(EmojiMover2);

            this.EmojiMover3 = new Image { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50 };
            EmojiMover3.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc3"));
            Grid.SetRow(EmojiMover3, 0);
            Grid.SetRowSpan(EmojiMover3, 2);
            Grid.SetColumn(EmojiMover3, 0);

            MainGridLayout.Children.Add(EmojiMover3);

            this.EmojiMover4 = new Image { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50 };
            EmojiMover4.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc4"));
            Grid.SetRow(EmojiMover4, 0);
            Grid.SetRowSpan(EmojiMover4, 2);
            Grid.SetColumn(EmojiMover4, 0);

            MainGridLayout.Children.Add(EmojiMover4);

            this.EmojiMover5 = new Image { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50 };
            EmojiMover5.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc5"));
            Grid.SetRow(EmojiMover5, 0);
            Grid.SetRowSpan(EmojiMover5, 2);
            Grid.SetColumn(EmojiMover5, 0);

            MainGridLayout.Children.Add(EmojiMover5);

            this.EmojiMover6 = new Image { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50 };
            EmojiMover6.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc6"));
            Grid.SetRow(EmojiMover6, 0);
            Grid.SetRowSpan(EmojiMover6, 2);
            Grid.SetColumn(EmojiMover6, 0);

            MainGridLayout.Children.Add(EmojiMover6);

            this.EmojiMover7 = new Image { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50 };
            EmojiMover7.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc7"));
            Grid.SetRow(EmojiMover7, 0);
            Grid.SetRowSpan(EmojiMover7, 2);
            Grid.SetColumn(EmojiMover7, 0);

            MainGridLayout.Children.Add(EmojiMover7);

            this.EmojiMover8 = new Image { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50 };
            EmojiMover8.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc8"));
            Grid.SetRow(EmojiMover8, 0);
            Grid.SetRowSpan(EmojiMover8, 2);
            Grid.SetColumn(EmojiMover8, 0);

            MainGridLayout.Children.Add(EmojiMover8);

            this.EmojiMover9 = new Image { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50 };
            EmojiMover9.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc9"));
            Grid.SetRow(EmojiMover9, 0);
            Grid.SetRowSpan(EmojiMover9, 2);
            Grid.SetColumn(EmojiMover9, 0);

            MainGridLayout.Children.Add(EmojiMover9);

            this.EmojiMover10 = new Image { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, WidthRequest = 50, HeightRequest = 50 };
            EmojiMover10.SetBinding(Image.SourceProperty, new Binding("EmojiMoverSrc10"));
            Grid.SetRow(EmojiMover10, 0);
            Grid.SetRowSpan(EmojiMover10, 2);
            Grid.SetColumn(EmojiMover10, 0);

            MainGridLayout.Children.Add(EmojiMover10);
        }

        /// <summary>
        /// Adds the bet bar, action buttons, pre-play buttons and action control, each forwarding
        /// its events to a page handler. Only the bet bar spans both rows. The other three share
        /// row 1, where the one added last, ActionControl, draws on top.
        /// </summary>
        public void AddActionButtons()
        {
            // Hidden at first and anchored bottom-left. The margin differs by platform: on Android
            // it is inset 2 from the left and bottom; elsewhere it is pulled 10 to the left.
            this.BetBar = new CSTGameTableBetBarControl
            {
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.End,
                Margin = Device.RuntimePlatform == Device.Android ? new Thickness(2, 0, 0, 2) : new Thickness(-10, 0, 0, 0)
            };
            // Forwards both event arguments unchanged to BetBar_OnBetbarValueChange.
            BetBar.OnBetbarValueChange += (obj1, obj2) =>
            {
                BetBar_OnBetbarValueChange(obj1, obj2);
            };
            Grid.SetRow(BetBar, 0);
            Grid.SetRowSpan(BetBar, 2);
            Grid.SetColumn(BetBar, 0);
            MainGridLayout.Children.Add(BetBar);


            this.PlayerActionButton = new CSTActionButtons { IsVisible = false, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            PlayerActionButton.OnButtonClickEvent += (obj1, obj2) =>
            {
                OnButtonClickEvent(obj1, obj2);
            };
            Grid.SetRow(PlayerActionButton, 1);
            Grid.SetColumn(PlayerActionButton, 0);
            MainGridLayout.Children.Add(PlayerActionButton);
            // For tables whose StakeType is exactly "BL", the buttons fill the row width and move
            // right by a scaled 60; for example, DisplayScaleX 1.5 gives 90. The comparison is
            // case-sensitive, so other values keep the centred layout.
            if (objTable.StakeType == "BL")
            {
                PlayerActionButton.TranslationX = Math.Round(App.DisplayScaleX * 60, 1);
                PlayerActionButton.HorizontalOptions = LayoutOptions.FillAndExpand;
            }

            // Hidden at first and fills row 1, so it covers the same area as the action buttons.
            this.PlayerPrePlayButton = new CSTPrePlayButton { IsVisible = false, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
            Grid.SetRow(PlayerPrePlayButton, 1);
            Grid.SetColumn(PlayerPrePlayButton, 0);
            MainGridLayout.Children.Add(PlayerPrePlayButton);

            // Unlike the other controls here, it is not hidden at creation.
            this.ActionControl = new CSTActionControl { HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center };
            ActionControl.OnButtonClickEvent += (obj1, obj2) =>
            {
                ActionControl_OnButtonClickEvent(obj1, obj2);
            };
            Grid.SetRow(ActionControl, 1);
            Grid.SetColumn(ActionControl, 0);
            MainGridLayout.Children.Add(ActionControl);
            // IsTourney is copied once at creation, so later changes to the page's IsTourney do
            // not reach the control unless they are assigned again.
            ActionControl.IsTourney = IsTourney;

        }

    }
}
