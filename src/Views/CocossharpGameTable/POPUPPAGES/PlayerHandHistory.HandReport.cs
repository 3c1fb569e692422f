/*
 * Displays a hand-history popup with a header area and a list of per-player action rows. The
 * constructor queues work on the main thread that builds a one-row template for the list. Each row
 * binds its image and label cells to the item's PlayerPosition, Nickname, ActionType, ActionAmount
 * and PlayerCurrentCredit, using converters taken from the application resources. SetHandReport
 * replaces the header contents with a community-card image and optional winning text, then gives
 * the caller's collection to the list. ItemTemplate and ItemsSource are set separately, so this
 * code does not fix which of the two is assigned first.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using TelviVia.UtilityClasses;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : PopupPage
    {
        public PlayerHandHistory()
        {
            // InitializeComponent runs here, so SetHandReport can be called straight after
            // construction; only the row template is queued to the main thread.
            InitializeComponent();
            Device.BeginInvokeOnMainThread(() =>
            {
                // The factory runs once for each row the list creates, so each row gets its own
                // grid and controls bound to that row's item.
                DataTemplate headerTemplate = new DataTemplate(() =>
                {
                    // The star widths 15, 35, 15, 15, 10 and 10 add up to 100, so each column gets
                    // that percentage of the row width. The fixed 20-unit row plus 4 units of
                    // padding on each side gives about 28 units per row.
                    Grid headerGrid = new Grid
                    {
                        RowSpacing = 0,
                        ColumnSpacing = 0,
                        Padding = 4,
                        RowDefinitions =
                        {
                            new RowDefinition{ Height = new GridLength(20) },
                        },
                        ColumnDefinitions =
                        {
                            new ColumnDefinition{ Width = new GridLength(15,GridUnitType.Star) },                            
                            new ColumnDefinition{ Width = new GridLength(35,GridUnitType.Star) },
                            new ColumnDefinition{ Width = new GridLength(15,GridUnitType.Star) },
                            new ColumnDefinition{ Width = new GridLength(15,GridUnitType.Star) },
                            new ColumnDefinition{ Width = new GridLength(10, GridUnitType.Star) },
                            new ColumnDefinition{ Width = new GridLength(10, GridUnitType.Star) },
                        },
                    };

                    Image playerPosImage = new Image()
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Margin = new Thickness(0, 0, 5, 0)
                    };
                    Grid.SetRow(playerPosImage, 0);
                    Grid.SetColumn(playerPosImage, 0);
                    // The key must exist in the application resources, and the cast requires that
                    // resource to be an IValueConverter. The same holds for every converter lookup
                    // below.
                    playerPosImage.SetBinding(Image.SourceProperty, new Binding()
                    {
                        Converter = (IValueConverter)App.Current.Resources["HHPlayerPosition"],
                        Path = "PlayerPosition"
                    });

                    headerGrid.Children.Add(playerPosImage);

                    Label playerUsernameLabel = new Label()
                    {
                        FontSize = 12,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                    };
                    Grid.SetRow(playerUsernameLabel, 0);
                    Grid.SetColumn(playerUsernameLabel, 1);
                    // ActionType drives the text colour of the nickname, amount and credit labels
                    // through the same converter, so all three take one shared colour per row.
                    playerUsernameLabel.SetBinding(Label.TextColorProperty, new Binding()
                    {
                        Converter = (IValueConverter)App.Current.Resources["HHWinnerTextColor"],
                        Path = "ActionType"
                    });
                    playerUsernameLabel.SetBinding(Label.TextProperty, new Binding
                    {
                        Path = "Nickname"
                    });
                    headerGrid.Children.Add(playerUsernameLabel);

                    Image playerActionImage = new Image()
                    {
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Margin = new Thickness(0, 0, 5, 0)
                    };
                    Grid.SetRow(playerActionImage, 0);
                    Grid.SetColumn(playerActionImage, 2);
                    // The action icon is also derived from ActionType, with a different converter
                    // from the colour bindings.
                    playerActionImage.SetBinding(Image.SourceProperty, new Binding()
                    {
                        Converter = (IValueConverter)App.Current.Resources["HHPlayerAction"],
                        Path = "ActionType"
                    });

                    headerGrid.Children.Add(playerActionImage);

                    Label playerActionAmountLabel = new Label()
                    {
                        FontSize = 12,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                    };
                    Grid.SetRow(playerActionAmountLabel, 0);
                    Grid.SetColumn(playerActionAmountLabel, 3);
                    // The amount spans columns 3 and 4 (15 + 10 = 25 percent) and starts at the
                    // left. The credit label below spans columns 4 and 5 and sits at the right, so
                    // both labels share column 4.
                    Grid.SetColumnSpan(playerActionAmountLabel, 2);
                    // The format applies to the converter's output. If that output is a number,
                    // "0.##" keeps at most two decimals, so 12.345 shows as 12.35 and 12.0 as 12.
                    playerActionAmountLabel.SetBinding(Label.TextProperty, new Binding
                    {
                        StringFormat = "{0:0.##}",
                        Converter = (IValueConverter)App.Current.Resources["BigNumberToKMBConverter"],
                        Path = "ActionAmount"
                    });
                    playerActionAmountLabel.SetBinding(Label.TextColorProperty, new Binding()
                    {
                        Converter = (IValueConverter)App.Current.Resources["HHWinnerTextColor"],
                        Path = "ActionType"
                    });
                    headerGrid.Children.Add(playerActionAmountLabel);

                    Label playerCurrentCreditLabel = new Label()
                    {
                        FontSize = 12,
                        HorizontalOptions = LayoutOptions.EndAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Margin = new Thickness(0, 0, 5, 0)
                    };
                    Grid.SetRow(playerCurrentCreditLabel, 0);
                    Grid.SetColumn(playerCurrentCreditLabel, 4);
                    Grid.SetColumnSpan(playerCurrentCreditLabel, 2);
                    // The credit uses the same converter and format as the amount, so both figures
                    // appear in the same style.
                    playerCurrentCreditLabel.SetBinding(Label.TextProperty, new Binding
                    {
                        StringFormat = "{0:0.##}",
                        Converter = (IValueConverter)App.Current.Resources["BigNumberToKMBConverter"],
                        Path = "PlayerCurrentCredit"
                    });
                    playerCurrentCreditLabel.SetBinding(Label.TextColorProperty, new Binding()
                    {
                        Converter = (IValueConverter)App.Current.Resources["HHWinnerTextColor"],
                        Path = "ActionType"
                    });
                    headerGrid.Children.Add(playerCurrentCreditLabel);

                    return headerGrid;
                });

                // Uneven rows let each row take the height its template measures instead of a
                // fixed list row height.
                PlayerHandListView.HasUnevenRows = true;
                PlayerHandListView.ItemTemplate = headerTemplate;
            });
        }

        /// <summary>
        /// Can be called repeatedly on the same page. Each call rebuilds the header and rebinds the
        /// list.
        /// </summary>
        public void SetHandReport(string CommunityCards, string WinningHand, string WinningText, ref ObservableCollection<PlayerHandReportModel> HandReport)
        {
            // Clearing first stops a later call from stacking a second header on top of the
            // previous one.
            ListHandDetails.Children.Clear();

            // The winning-text label is added only for non-null, non-empty text. Otherwise the
            // header holds just the community-card image.
            if (!string.IsNullOrEmpty(WinningText))
            {
                ListHandDetails.Children.Add(new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    Children =
                    {
                        new Image()
                        {
                            // The string converts implicitly to an ImageSource, either a file name
                            // or an absolute URI. The 30-unit height with AspectFill scales the
                            // card strip to fill that height.
                            Source = CommunityCards,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Margin = 0,
                            Aspect = Aspect.AspectFill,
                            HeightRequest = 30,
                        },
                        new Label()
                        {
                            Text = WinningText,
                        }
                    }
                });
            }
            else
            {
                ListHandDetails.Children.Add(new StackLayout()
                {
                    Orientation = StackOrientation.Vertical,
                    Children =
                    {
                        new Image()
                        {
                            // Same image setup as the branch above, so the card strip looks the
                            // same with or without winning text.
                            Source = CommunityCards,
                            HorizontalOptions = LayoutOptions.Center,
                            VerticalOptions = LayoutOptions.Center,
                            Margin = 0,
                            Aspect = Aspect.AspectFill,
                            HeightRequest = 30,
                        },
                    }
                });
            }

            // Clearing the selection before swapping the source keeps no row highlighted from the
            // previous report.
            PlayerHandListView.SelectedItem = null;
            // The list receives the collection itself, so later additions or removals in the
            // ObservableCollection appear in the list through its change notifications.
            PlayerHandListView.ItemsSource = HandReport;
        }
    }
}
