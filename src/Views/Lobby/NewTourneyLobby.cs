/*
 * Builds, in code, the row cell for a tournament list: a RippleViewCell holding a four-column grid
 * whose labels and images bind to properties of the row's item by name, plus fixed images taken
 * from AnimationCLS. LoadDataTemplate creates a fresh cell and control tree on every call, so no
 * view is shared between rows. Converters are looked up by key through FindResource, first in the
 * resources of the elements in parentValues and then in the application's resources. CreateIcon
 * holds the settings common to the small feature icons.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using TelviVia.NativeControls;
using TelviVia.UtilityClasses;

namespace TelviVia.Views.Lobby {
    public partial class NewTourneyLobby {

        private sealed partial class ListTemplateLoader {

            /// <summary>
            /// Returns the root cell as object. Each call builds and returns a new cell, so it can
            /// serve as the factory behind a DataTemplate for a list.
            /// </summary>
            internal object LoadDataTemplate()
            {
                RippleViewCell cell = new RippleViewCell();
                // Gives the cell its own name scope, so any names registered inside one row are
                // kept apart from those of other rows and of the page.
                NameScope.SetNameScope(cell, new NameScope());

                Grid grid = new Grid();
                grid.RowSpacing = 1d;
                grid.ColumnSpacing = 0d;
                // Star widths split the row 45:25:15:15, for example 180, 100, 60 and 60 units on
                // a 400-unit-wide cell.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                // Row 0 has zero height, so every child below is placed in rows 1 and 2, each 30
                // units high.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });

                Image background = new Image();
                Grid.SetColumn(background, 0);
                Grid.SetRow(background, 1);
                background.Opacity = 0.5;
                // A "." path with an explicit source binds straight to the given image rather than
                // to the item, so the background is the same on every row; it spans both visible
                // rows and all four columns, behind the later children.
                background.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.newrowbg));
                Grid.SetRowSpan(background, 2);
                Grid.SetColumnSpan(background, 4);
                background.Aspect = Aspect.Fill;
                background.HorizontalOptions = LayoutOptions.FillAndExpand;
                background.VerticalOptions = LayoutOptions.FillAndExpand;
                grid.Children.Add(background);

                Label nameLabel = new Label();
                nameLabel.SetBinding(Label.TextProperty, new Binding("TourName"));
                nameLabel.FontSize = 14d;
                // The text color comes from the item's ColorCode through the converter found under
                // "TourneyNameColor". If FindResource returns null, the cast gives a null
                // converter and the raw ColorCode value is bound.
                nameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: (IValueConverter)FindResource("TourneyNameColor")));
                Grid.SetRow(nameLabel, 1);
                Grid.SetColumn(nameLabel, 0);
                nameLabel.LineBreakMode = LineBreakMode.TailTruncation;
                nameLabel.VerticalOptions = LayoutOptions.Center;
                nameLabel.Margin = new Thickness(5d, 5d, 0d, 0d);
                grid.Children.Add(nameLabel);

                // Icons are stacked horizontally in column 0 of the second row, in the order they
                // are added; a child whose IsVisible is false takes no space, so the shown icons
                // close up to the left.
                StackLayout iconLayout = new StackLayout();
                iconLayout.Orientation = StackOrientation.Horizontal;
                Grid.SetRow(iconLayout, 2);
                Grid.SetColumn(iconLayout, 0);
                iconLayout.Margin = new Thickness(5d, 0d, 0d, 0d);

                Image sngImage = CreateIcon(AnimationCLS.Image_SNG, 35d);
                // Only this icon is 35 wide; the icons after it are 15 wide.
                sngImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT"));
                iconLayout.Children.Add(sngImage);

                // Built by hand instead of through CreateIcon because its source is bound to the
                // item's ShowGameType, not to a fixed image, but it uses the same width, alignment
                // and margin as the SNG icon.
                Image gameTypeImage = new Image();
                gameTypeImage.SetBinding(Image.SourceProperty, new Binding("ShowGameType"));
                gameTypeImage.WidthRequest = 35d;
                gameTypeImage.HorizontalOptions = LayoutOptions.Start;
                gameTypeImage.VerticalOptions = LayoutOptions.Center;
                gameTypeImage.Margin = new Thickness(0d, -5d, 0d, 5d);
                iconLayout.Children.Add(gameTypeImage);

                Image lateRegImage = CreateIcon(AnimationCLS.Image_LateReg, 15d);
                lateRegImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsLateReg"));
                iconLayout.Children.Add(lateRegImage);

                Image privateImage = CreateIcon(AnimationCLS.Image_Private, 15d);
                privateImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsPassword"));
                iconLayout.Children.Add(privateImage);

                Image turboImage = CreateIcon(AnimationCLS.Image_Turbo, 15d);
                turboImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsTourbo"));
                iconLayout.Children.Add(turboImage);

                Image fastImage = CreateIcon(AnimationCLS.Image_Fast, 15d);
                fastImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsFast"));
                iconLayout.Children.Add(fastImage);

                Image reentryImage = CreateIcon(AnimationCLS.Image_Reentry, 15d);
                reentryImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsReEntry"));
                iconLayout.Children.Add(reentryImage);

                Image bountyImage = CreateIcon(AnimationCLS.Image_Bounty, 15d);
                bountyImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBounty"));
                iconLayout.Children.Add(bountyImage);

                Image doubleUpImage = CreateIcon(AnimationCLS.Image_DoubleUp, 15d);
                doubleUpImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsDoubleUp"));
                iconLayout.Children.Add(doubleUpImage);

                grid.Children.Add(iconLayout);

                Label startLabel = new Label();
                Grid.SetColumn(startLabel, 2);
                Grid.SetColumnSpan(startLabel, 2);
                Grid.SetRow(startLabel, 1);
                // The start text goes through the "UTCTimeConverter" resource and spans columns 2
                // and 3 of the top row.
                startLabel.SetBinding(Label.TextProperty, new Binding("StartAndTime", converter: (IValueConverter)FindResource("UTCTimeConverter")));
                startLabel.FontSize = 11d;
                startLabel.TextColor = Color.White;
                startLabel.HorizontalTextAlignment = TextAlignment.Start;
                startLabel.VerticalTextAlignment = TextAlignment.Center;
                // Visibility depends on the same IsSTT property as the SNG icon, passed through
                // the "StartTimeVisibility" converter.
                startLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: (IValueConverter)FindResource("StartTimeVisibility")));
                startLabel.LineBreakMode = LineBreakMode.NoWrap;
                // A top margin of 5 with a bottom margin of -5 shifts the label 5 units down
                // without changing its height; the cup image and prize label use the same pair.
                startLabel.Margin = new Thickness(0d, 5d, 0d, -5d);
                grid.Children.Add(startLabel);

                Image cupImage = new Image();
                Grid.SetColumn(cupImage, 1);
                Grid.SetRow(cupImage, 1);
                cupImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Cup));
                cupImage.WidthRequest = 15d;
                cupImage.HorizontalOptions = LayoutOptions.Start;
                cupImage.VerticalOptions = LayoutOptions.Center;
                // The cup is 15 wide at the left of column 1; the prize label placed in the same
                // cell is pushed right past it.
                cupImage.Margin = new Thickness(0d, 5d, 0d, -5d);
                grid.Children.Add(cupImage);

                Label winningLabel = new Label();
                Grid.SetColumn(winningLabel, 1);
                Grid.SetRow(winningLabel, 1);
                winningLabel.SetBinding(Label.TextProperty, new Binding("WinningAmt"));
                winningLabel.FontSize = 11d;
                winningLabel.TextColor = Color.White;
                winningLabel.HorizontalTextAlignment = TextAlignment.Start;
                winningLabel.VerticalTextAlignment = TextAlignment.Center;
                // The left margin of 16 clears the 15-wide cup, and the right margin of -16 lets
                // the label reach 16 units past the right edge of column 1 instead of losing that
                // width.
                winningLabel.Margin = new Thickness(16d, 5d, -16d, -5d);
                grid.Children.Add(winningLabel);

                Label buyInLabel = new Label();
                Grid.SetColumn(buyInLabel, 1);
                Grid.SetRow(buyInLabel, 2);
                buyInLabel.SetBinding(Label.TextProperty, new Binding("BuyInPts"));
                buyInLabel.FontSize = 11d;
                buyInLabel.TextColor = Color.White;
                buyInLabel.HorizontalTextAlignment = TextAlignment.Start;
                buyInLabel.VerticalTextAlignment = TextAlignment.Center;
                // The opposite vertical pair to the top row (-5 top, 5 bottom) moves this label up
                // 5 units, so the two rows of text sit closer together.
                buyInLabel.Margin = new Thickness(16d, -5d, -16d, 5d);
                grid.Children.Add(buyInLabel);

                Image userImage = new Image();
                Grid.SetColumn(userImage, 2);
                Grid.SetRow(userImage, 2);
                userImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User));
                userImage.WidthRequest = 15d;
                userImage.HorizontalOptions = LayoutOptions.Start;
                userImage.VerticalOptions = LayoutOptions.Center;
                // Same upward shift as the other second-row items; the players label shares this
                // cell and is offset 16 to the right of this 15-wide image.
                userImage.Margin = new Thickness(0d, -5d, 0d, 5d);
                grid.Children.Add(userImage);

                Label playersLabel = new Label();
                Grid.SetColumn(playersLabel, 2);
                Grid.SetRow(playersLabel, 2);
                playersLabel.SetBinding(Label.TextProperty, new Binding("Players"));
                playersLabel.FontSize = 11d;
                playersLabel.TextColor = Color.White;
                playersLabel.HorizontalTextAlignment = TextAlignment.Center;
                playersLabel.VerticalTextAlignment = TextAlignment.Center;
                playersLabel.Margin = new Thickness(16d, -5d, -16d, 5d);
                grid.Children.Add(playersLabel);

                Image statusImage = new Image();
                Grid.SetColumn(statusImage, 3);
                Grid.SetRow(statusImage, 1);
                Grid.SetRowSpan(statusImage, 2);
                // Spans both visible rows of the last column; the item's Status is passed through
                // the converter found under "InverseBoolConverter" and the result is bound as the
                // image source.
                statusImage.SetBinding(Image.SourceProperty, new Binding("Status", converter: (IValueConverter)FindResource("InverseBoolConverter")));
                statusImage.HeightRequest = 22d;
                statusImage.WidthRequest = 22d;
                statusImage.HorizontalOptions = LayoutOptions.Center;
                statusImage.VerticalOptions = LayoutOptions.End;
                // With End alignment, a bottom margin of 10 and a top margin of -10 lift the 22 by
                // 22 image 10 units above the bottom of the cell while keeping its size.
                statusImage.Margin = new Thickness(5d, -10d, 5d, 10d);
                grid.Children.Add(statusImage);

                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// Creates an image bound directly to a fixed source, with the given width, left and
            /// centered alignment, and the same 5-unit upward shift as the other second-row items.
            /// </summary>
            private static Image CreateIcon(ImageSource source, double width)
            {
                Image icon = new Image();
                icon.SetBinding(Image.SourceProperty, new Binding(".", source: source));
                icon.WidthRequest = width;
                icon.HorizontalOptions = LayoutOptions.Start;
                icon.VerticalOptions = LayoutOptions.Center;
                icon.Margin = new Thickness(0d, -5d, 0d, 5d);
                return icon;
            }

            /// <summary>
            /// Looks a key up in order: each VisualElement in parentValues, then
            /// Application.Current's resources; the first match wins. Entries that are not
            /// VisualElements, or have no Resources, are skipped.
            /// </summary>
            private object FindResource(string key)
            {
                // parentValues may be null, in which case only the application's resources are
                // searched.
                if (parentValues != null)
                {
                    foreach (object parent in parentValues)
                    {
                        VisualElement element = parent as VisualElement;
                        object value;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out value))
                            return value;
                    }
                }
                object appValue;
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out appValue))
                    return appValue;
                // When no source holds the key the result is null, which callers cast to a null
                // converter.
                return null;
            }
        }
    }
}
