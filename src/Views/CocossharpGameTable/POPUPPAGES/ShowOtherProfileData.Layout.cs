/*
 * Builds the other-player profile popup in code. It is a card set in the middle 90% of the width
 * and 80% of the height, through 5/90/5 and 10/80/10 star grids. The card holds a header, an
 * avatar, a user name, a tag entry, six note-colour swatches, three career statistics, a mute
 * check box, a report button and a four-column emoji grid. All values come from bindings on paths
 * such as PlayerImageURL, lblUserName, TagText, the six note-colour paths and the Career_ members,
 * so the BindingContext must supply them. Taps and changes go to the FirstTap to SixthTap,
 * OnReportAbuse, CSTCheckBox_OnCheckedChanged and Handle_EmojiItemTapped handlers.
 */
using System;
using System.Net.Http;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using DLToolkit.Forms.Controls;
using TelviVia.LanguageHelpers;
using TelviVia.NativeControls;
using TelviVia.Views.GameTables.SubViews;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;
using A= TelviVia.UtilityClasses.AnimationCLS;
namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class ShowOtherProfileData : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>
        /// Tick1 to Tick6 are the tick images that AddNoteColor returns for swatch columns 1 to 6,
        /// in that order.
        /// </summary>
        Image ImgClosePopup, BG_PlayerAvatar, ImgPlayerAvatar, Tick1, Tick2, Tick3, Tick4, Tick5, Tick6;
        /// <summary>
        /// The tag entry binds to TagText; an Entry's text binds two-way by default.
        /// </summary>
        NativeEntry ColorNote;
        CSTCheckBox chkMutePlayer;
        /// <summary>
        /// The emoji grid shows four items per row.
        /// </summary>
        FlowListView EmojiItemList;

        /// <summary>
        /// Resources must be filled before the avatar binding, which looks up the converter by key.
        /// Scale 1 in and out means the popup only fades its background.
        /// </summary>
        private void InitializeComponent()
        {
            var profileImageConverter = new TelviVia.UtilityClasses.ProfileImageFromURL();
            Resources = new ResourceDictionary();
            Resources.Add("SetProfileImage", profileImageConverter);

            HasKeyboardOffset = false;
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = Color.FromHex("#99070810");

            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var outerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            RelativeLayout.SetHeightConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Width));

            var mainGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(mainGrid, 1);
            Grid.SetColumn(mainGrid, 1);
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(9, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Star) });

            var popupBackground = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(popupBackground, 0);
            Grid.SetRowSpan(popupBackground, 10);
            Grid.SetColumn(popupBackground, 0);
            Grid.SetColumnSpan(popupBackground, 5);
            popupBackground.SetBinding(Image.SourceProperty, new Binding(".", source: A.Icon_PopupBackground));
            mainGrid.Children.Add(popupBackground);

            var popupHeader = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(popupHeader, 0);
            Grid.SetColumn(popupHeader, 0);
            Grid.SetColumnSpan(popupHeader, 5);
            popupHeader.SetBinding(Image.SourceProperty, new Binding(".", source: A.Icon_PopupHeader));
            mainGrid.Children.Add(popupHeader);

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#B9B9B9"),
                Text = "Profile",
                FontSize = 20
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 1);
            Grid.SetColumnSpan(titleLabel, 3);
            mainGrid.Children.Add(titleLabel);

            ImgClosePopup = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 3);
            Grid.SetColumnSpan(ImgClosePopup, 2);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: A.Icon_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            mainGrid.Children.Add(ImgClosePopup);

            BG_PlayerAvatar = new Image
            {
                Source = "AvatarBlack",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(BG_PlayerAvatar, 1);
            Grid.SetRowSpan(BG_PlayerAvatar, 2);
            Grid.SetColumn(BG_PlayerAvatar, 1);
            Grid.SetColumnSpan(BG_PlayerAvatar, 3);
            mainGrid.Children.Add(BG_PlayerAvatar);

            ImgPlayerAvatar = new Image
            {
                Margin = new Thickness(0, 0, 0, -1),
                HeightRequest = 60,
                WidthRequest = 60,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            ImgPlayerAvatar.SetBinding(Image.SourceProperty, new Binding("PlayerImageURL", converter: (IValueConverter)Resources["SetProfileImage"]));
            Grid.SetRow(ImgPlayerAvatar, 1);
            Grid.SetRowSpan(ImgPlayerAvatar, 2);
            Grid.SetColumn(ImgPlayerAvatar, 1);
            Grid.SetColumnSpan(ImgPlayerAvatar, 3);
            mainGrid.Children.Add(ImgPlayerAvatar);

            var userNameLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 16,
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(userNameLabel, 3);
            Grid.SetColumn(userNameLabel, 1);
            Grid.SetColumnSpan(userNameLabel, 3);
            userNameLabel.SetBinding(Label.TextProperty, new Binding("lblUserName"));
            mainGrid.Children.Add(userNameLabel);

            var userIdLabel = new Label
            {
                Opacity = 0,
                TextColor = Color.White,
                FontSize = 12,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(-15, 15, 0, -10)
            };
            Grid.SetRow(userIdLabel, 2);
            Grid.SetColumn(userIdLabel, 2);
            Grid.SetColumnSpan(userIdLabel, 3);
            userIdLabel.SetBinding(Label.TextProperty, new Binding("lblUserId", stringFormat: "User ID : {0}"));
            mainGrid.Children.Add(userIdLabel);

            ColorNote = new NativeEntry
            {
                Placeholder = (string)new TranslateExtension { Text = "lblTagText" }.ProvideValue(null),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                FontSize = 14,
                TextColor = Color.FromHex("#ADAFAE"),
                IsPlayerEntry = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(ColorNote, 4);
            Grid.SetColumn(ColorNote, 1);
            Grid.SetColumnSpan(ColorNote, 3);
            ColorNote.SetBinding(Entry.TextProperty, new Binding("TagText"));
            ColorNote.TextChanged += ClubNotice_TextChanged;
            ColorNote.SetDynamicResource(VisualElement.StyleProperty, "CommonEntryPlaceholder");
            mainGrid.Children.Add(ColorNote);

            var noteColorGrid = new Grid
            {
                BackgroundColor = Color.Transparent,
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(noteColorGrid, 5);
            Grid.SetColumn(noteColorGrid, 1);
            Grid.SetColumnSpan(noteColorGrid, 3);
            noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            for (int column = 0; column < 6; column++)
            {
                noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(16.33, GridUnitType.Star) });
            }
            noteColorGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            noteColorGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            Tick1 = AddNoteColor(noteColorGrid, 1, "FNoteColor", FirstTap);
            Tick2 = AddNoteColor(noteColorGrid, 2, "SNoteColor", SecondTap);
            Tick3 = AddNoteColor(noteColorGrid, 3, "TNoteColor", ThirdTap);
            Tick4 = AddNoteColor(noteColorGrid, 4, "FourNoteColor", FourthTap);
            Tick5 = AddNoteColor(noteColorGrid, 5, "FifthNoteColor", FifthTap);
            Tick6 = AddNoteColor(noteColorGrid, 6, "SixNoteColor", SixthTap);
            mainGrid.Children.Add(noteColorGrid);

            var topLine = new Image
            {
                Source = "line",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(topLine, 0);
            Grid.SetColumnSpan(topLine, 5);
            Grid.SetRow(topLine, 6);
            mainGrid.Children.Add(topLine);

            AddStatistic(mainGrid, 1, new Binding("Career_VIPI", stringFormat: "{0} %"), "VPIP");
            AddDivider(mainGrid, 1);
            AddStatistic(mainGrid, 2, new Binding("Career_TotalHands"), "Hands");
            AddDivider(mainGrid, 2);
            AddStatistic(mainGrid, 3, new Binding("Career_TotalGames"), "Games");

            var bottomLine = new Image
            {
                Source = "line",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End
            };
            Grid.SetColumn(bottomLine, 0);
            Grid.SetColumnSpan(bottomLine, 5);
            Grid.SetRow(bottomLine, 6);
            mainGrid.Children.Add(bottomLine);

            chkMutePlayer = new CSTCheckBox
            {
                CheckText = (string)new TranslateExtension { Text = "lblMutePlayer" }.ProvideValue(null),
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(chkMutePlayer, 7);
            Grid.SetColumn(chkMutePlayer, 1);
            Grid.SetColumnSpan(chkMutePlayer, 2);
            chkMutePlayer.SetValue(CSTCheckBox.CheckIDProperty, "MutePlayer");
            chkMutePlayer.OnCheckedChanged += CSTCheckBox_OnCheckedChanged;
            mainGrid.Children.Add(chkMutePlayer);

            var reportPlayer = new Image
            {
                Source = "btnreportplayer",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(reportPlayer, 3);
            Grid.SetRow(reportPlayer, 7);
            var reportTap = new TapGestureRecognizer();
            reportTap.Tapped += OnReportAbuse;
            reportPlayer.GestureRecognizers.Add(reportTap);
            mainGrid.Children.Add(reportPlayer);

            EmojiItemList = new FlowListView
            {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0, 10, 0, 10),
                SeparatorVisibility = SeparatorVisibility.Default,
                HorizontalOptions = LayoutOptions.Center,
                HasUnevenRows = true
            };
            Grid.SetRow(EmojiItemList, 8);
            Grid.SetRowSpan(EmojiItemList, 2);
            Grid.SetColumn(EmojiItemList, 1);
            Grid.SetColumnSpan(EmojiItemList, 3);
            EmojiItemList.SetValue(FlowListView.FlowColumnCountProperty, (int?)4);
            EmojiItemList.FlowColumnTemplate = CreateEmojiItemTemplate();
            EmojiItemList.FlowItemTapped += Handle_EmojiItemTapped;
            mainGrid.Children.Add(EmojiItemList);

            outerGrid.Children.Add(mainGrid);

            var relativeLayout = new RelativeLayout();
            ((System.Collections.Generic.ICollection<View>)relativeLayout.Children).Add(outerGrid);

            Content = new ScrollView { Content = relativeLayout };
        }

        /// <summary>
        /// Columns 1 to 6 only, because columns 0 and 7 are thin side margins.
        /// </summary>
        private Image AddNoteColor(Grid noteColorGrid, int column, string colorPath, EventHandler tapped)
        {
            // Each 35 by 35 box is centred in a 16.33-star column. The eight columns total about
            // 100 stars, so each swatch column takes about 16% of the width.
            var colorBox = new RoundedBox
            {
                HeightRequest = 35,
                WidthRequest = 35,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(colorBox, 0);
            Grid.SetColumn(colorBox, column);
            // The colour comes from the binding path, so the swatch follows the value in the
            // current BindingContext.
            colorBox.SetBinding(VisualElement.BackgroundColorProperty, new Binding(colorPath));
            // The literal is a double, matching the type of the bindable property it sets.
            colorBox.SetValue(RoundedBox.CornerRadiusProperty, 2d);
            var boxTap = new TapGestureRecognizer();
            boxTap.Tapped += tapped;
            colorBox.GestureRecognizers.Add(boxTap);
            noteColorGrid.Children.Add(colorBox);

            // Added after the box in the same cell so it draws on top. It starts hidden, and
            // callers show it through the returned image.
            var tick = new Image
            {
                WidthRequest = 20,
                HeightRequest = 20,
                Source = "IconTick3",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Opacity = 0
            };
            Grid.SetRow(tick, 0);
            Grid.SetColumn(tick, column);
            var tickTap = new TapGestureRecognizer();
            // The tick sits over the box's centre and would take taps meant for the box, so it
            // gets the same handler.
            tickTap.Tapped += tapped;
            tick.GestureRecognizers.Add(tickTap);
            noteColorGrid.Children.Add(tick);

            return tick;
        }

        private void AddStatistic(Grid mainGrid, int column, Binding valueBinding, string caption)
        {
            // The label takes its text from the binding the caller passes in. For example,
            // "Career_VIPI" with format "{0} %" turns 23 into "23 %".
            var valueLabel = new Label
            {
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 10)
            };
            // Value and caption share one cell, kept apart by Center plus a bottom margin against
            // End.
            Grid.SetRow(valueLabel, 6);
            // All three statistics use row 6, the band between the top and bottom line images.
            Grid.SetColumn(valueLabel, column);
            valueLabel.SetBinding(Label.TextProperty, valueBinding);
            mainGrid.Children.Add(valueLabel);

            var captionLabel = new Label
            {
                Text = caption,
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 5)
            };
            Grid.SetRow(captionLabel, 6);
            Grid.SetColumn(captionLabel, column);
            mainGrid.Children.Add(captionLabel);
        }

        /// <summary>
        /// End alignment puts the divider on the column's right edge, between this statistic and
        /// the next.
        /// </summary>
        private void AddDivider(Grid mainGrid, int column)
        {
            // It is called only for columns 1 and 2, which gives two dividers between three
            // statistics.
            var divider = new Image
            {
                Source = "ImageDivider",
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(divider, column);
            Grid.SetRow(divider, 6);
            mainGrid.Children.Add(divider);
        }
    } }
