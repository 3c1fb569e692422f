/*
 * Builds, in code, the row template for a list of tournament players. Each row is a dark Grid
 * inside a NativeViewCell, with an avatar image layered over a background image on the left and
 * small grey labels for name, payout, ranking, table, chips and bounty, all bound to properties of
 * the row's binding context. The two value converters are looked up by key each time a row is
 * built, first in the page's resources and then in the application's.
 */
namespace TelviVia.Views.GlobalTournaments {
    using System;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Diagnostics.CodeAnalysis;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Internals;
    using TelviVia.NativeControls;
    
    
    public partial class TournamentGameDetails : global::Xamarin.Forms.ContentPage, IDisposable {
        
        /// <summary>
        /// The factory lambda runs once for every row the list builds, so each row gets its own
        /// Grid, labels and bindings, and no view is shared between rows.
        /// </summary>
        private DataTemplate CreatePlayerTemplate() {
            return new DataTemplate(() => {
                Grid grid = new Grid {
                    ColumnSpacing = 0d,
                    RowSpacing = 0d,
                    BackgroundColor = Color.FromHex("#212121"),
                    Margin = new Thickness(0d, 4d, 0d, 4d),
                    Padding = new Thickness(0d)
                };
                // Star widths are proportional. The five columns split the width 2:15:38:44:1 out
                // of 100, so a 400-wide row gives the avatar column 60 and the two text columns
                // 152 and 176, leaving gutters of 8 and 4.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The fixed heights total 65 units. The avatar spans all four rows, text uses only
                // the first three, and the last 5 acts as bottom spacing.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });

                Image avatarBackground = new Image {
                    StyleId = "BG_PlayerAvatar",
                    Source = ImageSource.FromFile("AvatarBg"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(avatarBackground, 0);
                Grid.SetRowSpan(avatarBackground, 4);
                Grid.SetColumn(avatarBackground, 1);
                grid.Children.Add(avatarBackground);

                // This is placed in the same cell as the background and added after it, so it is
                // drawn on top.
                NativeProfileImage profileImage = new NativeProfileImage();
                Grid.SetRow(profileImage, 0);
                Grid.SetRowSpan(profileImage, 4);
                Grid.SetColumn(profileImage, 1);
                // If the key is found in neither resource dictionary, the cast of null gives a
                // null converter and ProfileImageURL is bound unconverted.
                profileImage.SetBinding(Image.SourceProperty, new Binding("ProfileImageURL", converter: (IValueConverter)FindStaticResource("SetProfileImage")));
                grid.Children.Add(profileImage);

                Label playerLabel = new Label {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.End,
                    FontSize = 15,
                    Margin = new Thickness(5d, 0d, 0d, 0d),
                    LineBreakMode = LineBreakMode.NoWrap
                };
                Grid.SetRow(playerLabel, 0);
                Grid.SetColumn(playerLabel, 2);
                // The name spans columns 2 and 3 in row 0, which the payout label also occupies.
                // Payout is added later, so it draws over the name where they overlap, and NoWrap
                // keeps the name on one line.
                Grid.SetColumnSpan(playerLabel, 2);
                playerLabel.SetBinding(Label.TextProperty, new Binding("Players"));
                // Text colour is derived from the same Chips value that the chips label shows,
                // through the WinnerTextColor converter.
                playerLabel.SetBinding(Label.TextColorProperty, new Binding("Chips", converter: (IValueConverter)FindStaticResource("WinnerTextColor")));
                grid.Children.Add(playerLabel);

                Label payoutLabel = new Label {
                    TextColor = Color.FromHex("#ADAFAE"),
                    FontSize = 11,
                    VerticalTextAlignment = TextAlignment.End,
                    Margin = new Thickness(5d, 0d, 0d, 0d),
                    HorizontalTextAlignment = TextAlignment.Start
                };
                Grid.SetRow(payoutLabel, 0);
                Grid.SetColumn(payoutLabel, 3);
                payoutLabel.SetBinding(Label.TextProperty, new Binding("TicketPayout", stringFormat: "Payout : {0}"));
                grid.Children.Add(payoutLabel);

                Label rankingLabel = new Label {
                    TextColor = Color.FromHex("#ADAFAE"),
                    FontSize = 11,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(5d, 0d, 0d, 0d)
                };
                Grid.SetRow(rankingLabel, 1);
                Grid.SetColumn(rankingLabel, 2);
                rankingLabel.SetBinding(Label.TextProperty, new Binding("Sr", stringFormat: "Ranking: {0}"));
                grid.Children.Add(rankingLabel);

                Label tableLabel = new Label {
                    TextColor = Color.FromHex("#ADAFAE"),
                    FontSize = 11,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(5d, 0d, 0d, 0d)
                };
                Grid.SetRow(tableLabel, 1);
                Grid.SetColumn(tableLabel, 3);
                tableLabel.SetBinding(Label.TextProperty, new Binding("ShowTableId", stringFormat: "Table ID : {0}"));
                grid.Children.Add(tableLabel);

                Label chipsLabel = new Label {
                    TextColor = Color.FromHex("#ADAFAE"),
                    FontSize = 11,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(5d, 0d, 0d, 0d)
                };
                Grid.SetRow(chipsLabel, 2);
                Grid.SetColumn(chipsLabel, 2);
                chipsLabel.SetBinding(Label.TextProperty, new Binding("Chips", stringFormat: "Chips: {0}"));
                grid.Children.Add(chipsLabel);

                Label bountyLabel = new Label {
                    TextColor = Color.FromHex("#ADAFAE"),
                    FontSize = 11,
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Center,
                    Margin = new Thickness(5d, 0d, 0d, 0d)
                };
                Grid.SetRow(bountyLabel, 2);
                Grid.SetColumn(bountyLabel, 3);
                bountyLabel.SetBinding(Label.TextProperty, new Binding("Bounty", stringFormat: "Bounty: {0}"));
                // The bounty text stays bound either way; IsBounty only decides whether it is
                // shown. Row heights are fixed, so hiding it leaves the layout unchanged.
                bountyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBounty"));
                grid.Children.Add(bountyLabel);

                // The template yields a cell with the grid as its view, not a bare view, so it
                // fits a list's cell-based item template.
                NativeViewCell cell = new NativeViewCell();
                cell.View = grid;
                return cell;
            });
        }

        /// <summary>
        /// The page's own resources win over application resources with the same key. When neither
        /// has the key, the result is null. Callers cast the result to IValueConverter, so null
        /// passes through, but a value of another type makes the cast throw.
        /// </summary>
        private object FindStaticResource(string key) {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value)) {
                return value;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value)) {
                return value;
            }
            return null;
        }
    }
}
