/*
 * Builds in code the row that the lobby's list shows for each game table. The row is a grid of two
 * rows and four columns. The first column holds a background, a game-type icon and the table name;
 * the next two hold the blinds and min/max values; the last holds a player progress bar with a
 * count on top. CreateLobbyTableCell builds the row. It uses CreateValueGrid and CreateIconLabel
 * to give the two value columns the same shape, and looks up converters through FindResource. Two
 * nested template holders hand out cells from LoadDataTemplate: the list one calls back into the
 * page through root, and the flow one builds a GameTableFlowCell.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.NativeControls;
using TelviVia.UtilityClasses;


namespace TelviVia.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// Builds a new RippleViewCell on every call. Its bindings use relative paths (GameID,
        /// TableName, Blinds, MinMax, Maxplayers, AvlPlayers, TotalPlayers), so they resolve
        /// against whatever binding context the list gives the cell.
        /// </summary>
        private object CreateLobbyTableCell()
        {
            var cell = new RippleViewCell();

            var grid = new Grid
            {
                RowSpacing = 1d,
                ColumnSpacing = 0d
            };
            // The star weights 39, 28, 18 and 15 sum to 100, so they act as percentages of the row
            // width; on a 360-unit row the columns get 140.4, 100.8, 64.8 and 54 units.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(39, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            // The fixed heights 40 and 25, plus the RowSpacing of 1, make every row 66 units tall
            // whatever its content.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });

            var rowBackground = new Image
            {
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(rowBackground, 0);
            Grid.SetRow(rowBackground, 0);
            // The source argument is evaluated here, so the binding targets the object
            // AnimationCLS.newrowbg holds now rather than the cell's data item. Every row shows
            // the same background, and a later reassignment of that field is not picked up.
            rowBackground.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.newrowbg));
            // Spans both rows and all four columns. It is added to the grid first, so every later
            // child draws on top of it.
            Grid.SetRowSpan(rowBackground, 2);
            Grid.SetColumnSpan(rowBackground, 4);
            grid.Children.Add(rowBackground);

            var gameTypeBackground = new Image
            {
                Source = "gametypebg",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0d, 2d, 0d, 0d)
            };
            Grid.SetRow(gameTypeBackground, 0);
            Grid.SetColumn(gameTypeBackground, 0);
            grid.Children.Add(gameTypeBackground);

            var gameTypeIcon = new Image();
            Grid.SetRow(gameTypeIcon, 0);
            Grid.SetColumn(gameTypeIcon, 0);
            // If the converter key is missing or the resource is not an IValueConverter, the
            // as-cast yields null and the binding has no converter.
            gameTypeIcon.SetBinding(Image.SourceProperty, new Binding("GameID",
                converter: FindResource("GameIDToGameTypeIconConverter") as IValueConverter));
            gameTypeIcon.HorizontalOptions = LayoutOptions.CenterAndExpand;
            gameTypeIcon.VerticalOptions = LayoutOptions.Center;
            gameTypeIcon.Margin = new Thickness(0d, 2d, 0d, 0d);
            gameTypeIcon.WidthRequest = 40d;
            grid.Children.Add(gameTypeIcon);

            // Tail truncation cuts long table names at the end of the first column instead of
            // wrapping them into the fixed 25-unit row.
            var tableNameLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5d, 0d, 0d, 0d)
            };
            Grid.SetRow(tableNameLabel, 1);
            Grid.SetColumn(tableNameLabel, 0);
            var tableNameSpan = new Span { FontFamily = "RobotoRegular" };
            tableNameSpan.SetBinding(Span.TextProperty, new Binding("TableName"));
            tableNameSpan.FontSize = 16d;
            tableNameSpan.FontAttributes = FontAttributes.Bold;
            tableNameSpan.TextColor = new Color(1d, 1d, 1d, 1d);
            var tableNameText = new FormattedString();
            tableNameText.Spans.Add(tableNameSpan);
            tableNameLabel.FormattedText = tableNameText;
            grid.Children.Add(tableNameLabel);

            var blindsGrid = CreateValueGrid(1);
            var blindsIconLabel = CreateIconLabel();
            blindsGrid.Children.Add(blindsIconLabel);
            var blindsLabel = new Label();
            Grid.SetColumn(blindsLabel, 1);
            var blindsSpan = new Span { FontFamily = "RobotoRegular" };
            // The converter runs first and stringFormat is applied to its result. If the converter
            // returns a string, the F2 specifier has no effect, because strings ignore numeric
            // format specifiers.
            blindsSpan.SetBinding(Span.TextProperty, new Binding("Blinds",
                converter: FindResource("BigNumberToKMBConverter") as IValueConverter,
                stringFormat: "{0:F2}"));
            blindsSpan.FontSize = 13d;
            blindsSpan.TextColor = Color.White;
            blindsSpan.FontAttributes = FontAttributes.Bold;
            var blindsText = new FormattedString();
            blindsText.Spans.Add(blindsSpan);
            blindsLabel.FormattedText = blindsText;
            blindsGrid.Children.Add(blindsLabel);
            grid.Children.Add(blindsGrid);

            var minMaxGrid = CreateValueGrid(2);
            var minMaxIconLabel = CreateIconLabel();
            minMaxGrid.Children.Add(minMaxIconLabel);
            var minMaxLabel = new Label();
            Grid.SetColumn(minMaxLabel, 1);
            var minMaxSpan = new Span { FontFamily = "RobotoRegular" };
            // Same converter as blinds but with no string format, so the converter's output is
            // shown as is.
            minMaxSpan.SetBinding(Span.TextProperty, new Binding("MinMax",
                converter: FindResource("BigNumberToKMBConverter") as IValueConverter));
            minMaxSpan.FontAttributes = FontAttributes.Bold;
            minMaxSpan.FontSize = 13d;
            minMaxSpan.TextColor = Color.White;
            var minMaxText = new FormattedString();
            minMaxText.Spans.Add(minMaxSpan);
            minMaxLabel.FormattedText = minMaxText;
            minMaxGrid.Children.Add(minMaxLabel);
            grid.Children.Add(minMaxGrid);

            // Spans both rows of the last column, with Maxplayers as its maximum and AvlPlayers as
            // its current value.
            var playersProgress = new NativeProgressbar();
            Grid.SetRow(playersProgress, 0);
            Grid.SetRowSpan(playersProgress, 2);
            Grid.SetColumn(playersProgress, 3);
            playersProgress.SetBinding(NativeProgressbar.MaxValueProperty, new Binding("Maxplayers"));
            playersProgress.SetBinding(NativeProgressbar.ProgressValueProperty, new Binding("AvlPlayers"));
            grid.Children.Add(playersProgress);

            // Added after the progress bar in the same cell, so the TotalPlayers text draws over
            // the bar.
            var playersLabel = new Label();
            Grid.SetRow(playersLabel, 0);
            Grid.SetRowSpan(playersLabel, 2);
            Grid.SetColumn(playersLabel, 3);
            // A dynamic resource reference picks up later changes to the style; if the key is
            // never defined, the label keeps its default style.
            playersLabel.SetDynamicResource(VisualElement.StyleProperty, "LobbyTableStatuslabelStyle");
            var playersSpan = new Span { FontFamily = "RobotoRegular" };
            playersSpan.SetBinding(Span.TextProperty, new Binding("TotalPlayers"));
            playersSpan.FontAttributes = FontAttributes.Bold;
            var playersText = new FormattedString();
            playersText.Spans.Add(playersSpan);
            playersLabel.FormattedText = playersText;
            grid.Children.Add(playersLabel);

            cell.View = grid;
            return cell;
        }

        /// <summary>
        /// Returns a grid with an Auto column for the icon label and a Star column for the value.
        /// The grid spans both outer rows so it is centered over the full row height. It reads no
        /// page state, so it is static.
        /// </summary>
        private static Grid CreateValueGrid(int column)
        {
            var valueGrid = new Grid();
            Grid.SetRow(valueGrid, 0);
            Grid.SetRowSpan(valueGrid, 2);
            Grid.SetColumn(valueGrid, column);
            valueGrid.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = GridLength.Auto },
                new ColumnDefinition { Width = GridLength.Star }
            };
            valueGrid.ColumnSpacing = 5d;
            valueGrid.HorizontalOptions = LayoutOptions.CenterAndExpand;
            valueGrid.VerticalOptions = LayoutOptions.CenterAndExpand;
            return valueGrid;
        }

        /// <summary>
        /// Builds a label with a single bold white span and places it in column 0 of a value grid
        /// from CreateValueGrid, beside the bound value in column 1.
        /// </summary>
        private static Label CreateIconLabel()
        {
            var iconLabel = new Label();
            Grid.SetColumn(iconLabel, 0);
            var iconSpan = new Span
            {
                FontFamily = "RobotoRegular",
                Text = "",
                FontSize = 15d,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            var iconText = new FormattedString();
            iconText.Spans.Add(iconSpan);
            iconLabel.FormattedText = iconText;
            return iconLabel;
        }

        /// <summary>
        /// Searches the page's resources first, then the application's, so a page key shadows an
        /// application key with the same name. It returns null when neither has the key, and
        /// callers treat that as "no converter".
        /// </summary>
        private object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }

        /// <summary>
        /// The list view's row template: a lobby row built by CreateLobbyTableCell.
        /// </summary>
        private sealed class GameTableListTemplate
        {
            internal object[] parentValues;
            /// <summary>
            /// LoadDataTemplate dereferences root, so root must be set before the template is
            /// loaded.
            /// </summary>
            internal NewGameLobby root;

            internal object LoadDataTemplate()
            {
                // Delegates to the owning page so the row can use that page's FindResource lookup.
                return root.CreateLobbyTableCell();
            }
        }

        /// <summary>
        /// The grid view's card template: the GameTableFlowCell layout.
        /// </summary>
        private sealed class GameTableFlowTemplate
        {
            internal object[] parentValues;
            internal NewGameLobby root;

            internal object LoadDataTemplate()
            {
                // Needs neither root nor parentValues; each call returns a fresh
                // GameTableFlowCell.
                return new GameTableFlowCell();
            }
        }
    }
}
