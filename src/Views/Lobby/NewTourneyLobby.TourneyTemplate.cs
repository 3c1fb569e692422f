/*
 * Builds in code the card for one tourney list item. The card is a grid with a dark bordered
 * background, header image, name, start time, player count, a row of feature icons and a status
 * line, each bound to a property of the item's binding context. LoadTourneyItemTemplate lays out
 * the grid and calls CreateFlagIcon for the small feature icons. It calls LookupTemplateConverter
 * to fetch each value converter by key from the page's resources, then the application's. A key
 * found in neither place yields a null converter, so that binding passes the raw property value.
 */
using System;
using TelviVia.UtilityClasses;
using Xamarin.Forms;
using RoundedBoxControl = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace TelviVia.Views.Lobby
{
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// Each call builds a new element tree and returns it typed as object. The row and column
        /// indices used below refer to the definitions set up first.
        /// </summary>
        private object LoadTourneyItemTemplate()
        {
            var grid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 4,
                ColumnSpacing = 0
            };
            // Row 0 is a 2-unit spacer above the card. Rows 1–6 total 75+30+25+25+22+25 = 202, and
            // with RowSpacing 4 across the 6 gaps between 7 rows, the grid's fixed height is 2 +
            // 202 + 24 = 228 units.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(2) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(75) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(22) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            // The 3-unit outer columns act as gutters. The two middle star columns share the rest
            // 50:50, so card content lives in columns 1 and 2.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3) });

            // It spans rows 1–6 and columns 1–2, covering everything but the top spacer and
            // gutters. It is added to the grid first, so later children draw over it.
            var background = new RoundedBoxControl
            {
                BackgroundColor = Color.FromRgb(12, 12, 12),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            background.SetValue(RoundedBoxControl.CornerRadiusProperty, 0d);
            background.SetValue(RoundedBoxControl.BorderColorProperty, Color.FromRgb(24, 22, 23));
            background.SetValue(RoundedBoxControl.BorderThicknessProperty, 1);
            Grid.SetRow(background, 1);
            Grid.SetRowSpan(background, 6);
            Grid.SetColumn(background, 1);
            Grid.SetColumnSpan(background, 2);
            grid.Children.Add(background);

            var headerImage = new Image
            {
                Aspect = Aspect.Fill,
                HeightRequest = 75,
                WidthRequest = 245,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The 75-unit height request matches row 1, which the image fills across both content
            // columns.
            headerImage.SetBinding(Image.SourceProperty, new Binding("HeaderImageURL", converter: LookupTemplateConverter("SetTourneyHeaderImage")));
            Grid.SetRow(headerImage, 1);
            Grid.SetColumn(headerImage, 1);
            Grid.SetColumnSpan(headerImage, 2);
            grid.Children.Add(headerImage);

            var nameLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = 20,
                Margin = new Thickness(7, 0, 0, 0)
            };
            // The text colour comes from ColorCode through the TourneyNameColor converter, while
            // the text is TourName unconverted.
            nameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: LookupTemplateConverter("TourneyNameColor")));
            nameLabel.SetBinding(Label.TextProperty, new Binding("TourName"));
            Grid.SetRow(nameLabel, 2);
            Grid.SetColumn(nameLabel, 1);
            Grid.SetColumnSpan(nameLabel, 2);
            grid.Children.Add(nameLabel);

            var clockIcon = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15,
                HeightRequest = 15,
                Margin = new Thickness(5, 0, -5, 0)
            };
            // A "." path with an explicit source binds to the source object itself, so the icon
            // does not depend on the item. CreateFlagIcon uses the same pattern.
            clockIcon.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Clock));
            // The clock icon and the start-time label bind IsSTT through the same converter, so
            // they show and hide together.
            clockIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: LookupTemplateConverter("StartTimeVisibility")));
            Grid.SetRow(clockIcon, 3);
            Grid.SetColumn(clockIcon, 1);
            grid.Children.Add(clockIcon);

            // The 28-unit left margin clears the clock icon sharing this cell, which takes its
            // 5-unit margin plus 15-unit width.
            var startTimeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(28, 0, 0, 0),
                TextColor = Color.White,
                FontSize = 12
            };
            startTimeLabel.SetBinding(Label.TextProperty, new Binding("StartAndTime", converter: LookupTemplateConverter("UTCTimeConverter")));
            startTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: LookupTemplateConverter("StartTimeVisibility")));
            Grid.SetRow(startTimeLabel, 3);
            Grid.SetColumn(startTimeLabel, 1);
            Grid.SetColumnSpan(startTimeLabel, 2);
            grid.Children.Add(startTimeLabel);

            var playersIcon = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15,
                HeightRequest = 15,
                Margin = new Thickness(5, 0, -5, 0)
            };
            playersIcon.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User1));
            Grid.SetRow(playersIcon, 4);
            Grid.SetColumn(playersIcon, 1);
            grid.Children.Add(playersIcon);

            // With no column span this label is confined to the left half of the card.
            var playersLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontSize = 12,
                Margin = new Thickness(28, 2, 0, 0)
            };
            playersLabel.SetBinding(Label.TextProperty, new Binding("Players"));
            Grid.SetRow(playersLabel, 4);
            Grid.SetColumn(playersLabel, 1);
            grid.Children.Add(playersLabel);

            // It occupies only row 5, column 1. Its child order below sets the left-to-right order
            // of the icons.
            var flagsPanel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5, 0, 0, 2),
                Spacing = 3,
                HorizontalOptions = LayoutOptions.Start
            };
            Grid.SetRow(flagsPanel, 5);
            Grid.SetColumn(flagsPanel, 1);

            // The SNG and game-type images are 35 wide, while the other feature icons are 15 by
            // 15.
            var sngIcon = new Image
            {
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            sngIcon.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_SNG));
            // Unlike the clock and start time, this binds IsSTT with no converter, so the raw
            // value goes straight to IsVisible.
            sngIcon.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT"));
            flagsPanel.Children.Add(sngIcon);

            var gameTypeIcon = new Image
            {
                WidthRequest = 35,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start
            };
            // The image source comes from the item's ShowGameType property rather than a fixed
            // source, and the visibility is not bound.
            gameTypeIcon.SetBinding(Image.SourceProperty, new Binding("ShowGameType"));
            flagsPanel.Children.Add(gameTypeIcon);

            // ReBuys and AddOns both reach IsVisible through the AssignRImage converter. The
            // remaining flags bind their property directly.
            flagsPanel.Children.Add(CreateFlagIcon(AnimationCLS.Image_TourneyR, "ReBuys", LookupTemplateConverter("AssignRImage")));
            flagsPanel.Children.Add(CreateFlagIcon(AnimationCLS.Image_TourneyA, "AddOns", LookupTemplateConverter("AssignRImage")));
            flagsPanel.Children.Add(CreateFlagIcon(AnimationCLS.Image_Fast, "IsFast"));
            flagsPanel.Children.Add(CreateFlagIcon(AnimationCLS.Image_Turbo, "IsTourbo"));
            flagsPanel.Children.Add(CreateFlagIcon(AnimationCLS.Image_Private, "IsPassword"));
            flagsPanel.Children.Add(CreateFlagIcon(AnimationCLS.Image_Reentry, "IsReEntry"));
            flagsPanel.Children.Add(CreateFlagIcon(AnimationCLS.Image_LateReg, "IsLateReg"));
            flagsPanel.Children.Add(CreateFlagIcon(AnimationCLS.Image_Bounty, "IsBounty"));
            flagsPanel.Children.Add(CreateFlagIcon(AnimationCLS.Image_DoubleUp, "IsDoubleUp"));
            // The panel is added to the grid only after all its icons are in place.
            grid.Children.Add(flagsPanel);

            // The negative top margin pulls the status text up toward the icon row above.
            var statusLabel = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Start,
                FontSize = 14,
                Margin = new Thickness(7, -5, 0, 5)
            };
            statusLabel.SetBinding(Label.TextProperty, new Binding("Status"));
            Grid.SetRow(statusLabel, 6);
            Grid.SetColumn(statusLabel, 1);
            Grid.SetColumnSpan(statusLabel, 2);
            grid.Children.Add(statusLabel);

            return grid;
        }

        /// <summary>
        /// Makes one 15-by-15 icon with a fixed image, whose visibility follows visibilityPath on
        /// the item. When converter is null, the property's value is bound to IsVisible as it is.
        /// </summary>
        private static Image CreateFlagIcon(ImageSource source, string visibilityPath, IValueConverter converter = null)
        {
            var icon = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 15,
                HeightRequest = 15
            };
            icon.SetBinding(Image.SourceProperty, new Binding(".", source: source));
            icon.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath, converter: converter));
            return icon;
        }

        /// <summary>
        /// The page's own Resources are searched first, so a page entry with the same key shadows
        /// the application's. Because of the "as" cast, a key holding something that is not an
        /// IValueConverter yields null, the same as a missing key. The lookup is repeated for each
        /// binding while the template is built.
        /// </summary>
        private IValueConverter LookupTemplateConverter(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
