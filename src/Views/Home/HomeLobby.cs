/*
 * Builds in code the row cell for a tournament list: a RippleViewCell whose view is a grid of
 * images and labels. Each control binds to a property of the row's binding context, and three
 * bindings use converters fetched by key from Application.Current.Resources. Those resources must
 * therefore be registered before the template is loaded. Row 0 of the grid has zero height, so
 * every visible control sits in rows 1 and 2.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.NativeControls;
using TelviVia.UtilityClasses;

namespace TelviVia.Views.Home
{
    public partial class HomeLobby : ContentPage
    {
        private sealed partial class TourneyRowTemplate
        {
            #region Inside DataTemplate

            /// <summary>
            /// Builds a new grid, new controls and a new cell on every call, so no two rows share
            /// view instances. The return type is object rather than a cell type.
            /// </summary>
            internal object LoadDataTemplate()
            {
                #region Grid Constructor and Properties

                // The star widths 45:25:15:15 add up to 100, so they act as percentages of the row
                // width. For example, a 400-wide row gets columns of 180, 100, 60 and 60. Row 0 is
                // a zero-height row, and rows 1 and 2 are fixed at 30 each.
                Grid gridLayout = new Grid
                {
                    RowSpacing = 1,
                    ColumnSpacing = 0,
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star)},
                        new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star)},
                        new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star)},
                        new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star)}
                    },
                    RowDefinitions = {
                        new RowDefinition { Height = 0 },
                        new RowDefinition { Height = new GridLength(30) },
                        new RowDefinition { Height = new GridLength(30) }
                    }
                };

                // The cell starts empty and only receives the grid as its View at the end, after
                // every child has been added.
                RippleViewCell cell = new RippleViewCell { };

                #endregion


                Image image = new Image
                {
                    Opacity = 0.5,
                    Source = AnimationCLS.newrowbg,
                    Aspect = Aspect.Fill,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                };
                // The five-argument Add takes left, right, top and bottom, with right and bottom
                // exclusive. Here it spans columns 0 to 3 and rows 1 to 2, so the half-opacity
                // background covers the whole visible row.
                gridLayout.Children.Add(image, 0, 4, 1, 3);

                Label tourNameLabel = new Label
                {
                    FontSize = 15,
                    LineBreakMode = LineBreakMode.TailTruncation,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(5, 5, 0, 0)
                };
                tourNameLabel.SetBinding(Label.TextProperty, "TourName");
                // The text colour is derived from ColorCode through the TourneyNameColor
                // converter. The resource is looked up and cast on every template load, so a
                // missing key or a non-converter value fails here, not when the binding is
                // applied.
                tourNameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: (IValueConverter)Application.Current.Resources["TourneyNameColor"]));
                // The three-argument Add takes column, then row, so the name goes in column 0, row
                // 1.
                gridLayout.Children.Add(tourNameLabel, 0, 1);

                // A horizontal strip in column 0, row 2: the game-type icon followed by the flag
                // icons, in the order they are added below.
                StackLayout infoStl = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                // The margin of 0,-5,0,5 shifts the icon up by 5 within its slot. The flag icons
                // use the same margin so they line up with it.
                Image gameTypeIcon = new Image
                {
                    WidthRequest = 35,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, -5, 0, 5)
                };
                gameTypeIcon.SetBinding(Image.SourceProperty, "ShowGameType");
                infoStl.Children.Add(gameTypeIcon);

                Image lateRegIcon = new Image
                {
                    Source = AnimationCLS.Image_LateReg,
                    WidthRequest = 15,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, -5, 0, 5)
                };
                // Each flag icon is bound to a bool through IsVisible. A horizontal StackLayout
                // skips invisible children, so the icons that are shown pack to the left with no
                // gaps.
                lateRegIcon.SetBinding(VisualElement.IsVisibleProperty, "IsLateReg");
                infoStl.Children.Add(lateRegIcon);

                Image passImg = new Image
                {
                    Source = AnimationCLS.Image_Private,
                    WidthRequest = 15,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, -5, 0, 5)
                };
                passImg.SetBinding(VisualElement.IsVisibleProperty, "IsPassword");

                infoStl.Children.Add(passImg);

                Image imgTurbo = new Image
                {
                    Source = AnimationCLS.Image_Turbo,
                    WidthRequest = 15,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, -5, 0, 5)
                };
                imgTurbo.SetBinding(VisualElement.IsVisibleProperty, "IsTourbo");

                infoStl.Children.Add(imgTurbo);

                // The imgTurbo variable is reused for each later icon. Every assignment creates a
                // new Image, so icons already added to infoStl are not replaced.
                imgTurbo = new Image
                {
                    Source = AnimationCLS.Image_Fast,
                    WidthRequest = 15,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, -5, 0, 5)
                };
                imgTurbo.SetBinding(VisualElement.IsVisibleProperty, "IsFast");

                infoStl.Children.Add(imgTurbo);

                imgTurbo = new Image
                {
                    Source = AnimationCLS.Image_Reentry,
                    WidthRequest = 15,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, -5, 0, 5)
                };
                imgTurbo.SetBinding(VisualElement.IsVisibleProperty, "IsReEntry");

                infoStl.Children.Add(imgTurbo);

                imgTurbo = new Image
                {
                    Source = AnimationCLS.Image_Bounty,
                    WidthRequest = 15,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, -5, 0, 5)
                };
                imgTurbo.SetBinding(VisualElement.IsVisibleProperty, "IsBounty");

                infoStl.Children.Add(imgTurbo);

                gridLayout.Children.Add(infoStl, 0, 2);

                Label startTimeLabel = new Label
                {
                    FontSize = 11,
                    TextColor = Color.White,
                    Margin = new Thickness(0, 5, 0, -5),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    LineBreakMode = LineBreakMode.NoWrap
                };
                // The start time is bound through the UTCTimeConverter resource, under the same
                // lookup rule as the name colour.
                startTimeLabel.SetBinding(Label.TextProperty, new Binding("StartAndTime", converter: (IValueConverter)Application.Current.Resources["UTCTimeConverter"]));

                // Spans columns 2 and 3 of row 1, so the start time gets 30% of the row width.
                gridLayout.Children.Add(startTimeLabel, 2, 4, 1, 2);

                // The cup icon shares cell (1,1) with winningAmountLabel. The label's 16-unit left
                // margin sits just past this 15-wide icon so the two don't overlap.
                Image cupIcon = new Image
                {
                    Source = AnimationCLS.Image_Cup,
                    WidthRequest = 15,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 5, 0, -5)
                };
                gridLayout.Children.Add(cupIcon, 1, 1);

                // The margin is 16,5,-16,-5. Left 16 starts the text just past the 15-wide cup
                // icon, and right -16 extends the label by the same amount, so its width stays the
                // full column width. Top 5 and bottom -5 shift it down 5 to match the icon's
                // offset.
                Label winningAmountLabel = new Label
                {
                    FontSize = 11,
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(16, 5, -16, -5)
                };
                winningAmountLabel.SetBinding(Label.TextProperty, "WinningAmt");

                gridLayout.Children.Add(winningAmountLabel, 1, 1);

                // Cell (1,2) has no icon, but it keeps the 16 left offset so the buy-in lines up
                // with the prize text above it. Its vertical margin of -5,5 shifts it up, like the
                // other row-2 controls.
                Label buyInLabel = new Label
                {
                    FontSize = 11,
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(16, -5, -16, 5)
                };
                buyInLabel.SetBinding(Label.TextProperty, "BuyInPts");

                gridLayout.Children.Add(buyInLabel, 1, 2);

                // The user icon and playersLabel share cell (2,2), using the same 15-wide icon and
                // 16 offset as the cup and prize.
                Image userImg = new Image
                {
                    Source = AnimationCLS.Image_User,
                    WidthRequest = 15,
                    HorizontalOptions = LayoutOptions.Start,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, -5, 0, 5)
                };

                gridLayout.Children.Add(userImg, 2, 2);

                // The margin is 16,-5,-16,5, the mirror of the prize label's offsets, so it clears
                // the user icon and rises 5 with it.
                Label playersLabel = new Label
                {
                    FontSize = 11,
                    TextColor = Color.White,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(16, -5, -16, 5)
                };
                playersLabel.SetBinding(Label.TextProperty, "Players");

                gridLayout.Children.Add(playersLabel, 2, 2);

                Image statusIcon = new Image
                {
                    HeightRequest = 22,
                    WidthRequest = 22,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.End,
                    Margin = new Thickness(5, -10, 5, 10)
                };
                statusIcon.SetBinding(Image.SourceProperty, new Binding("Status", converter: (IValueConverter)Application.Current.Resources["InverseBoolConverter"]));
                // Spans column 3 across rows 1 and 2. With VerticalOptions.End and a margin of -10
                // top and 10 bottom, the 22x22 icon sits 10 units above the bottom edge of the
                // row.
                gridLayout.Children.Add(statusIcon, 3, 4, 1, 3);

                // The grid becomes the cell's content only once it is fully populated, and the
                // finished cell is returned.
                cell.View = gridLayout;
                return cell;
            }

            #endregion
        }
    }
}
