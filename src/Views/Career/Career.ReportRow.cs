/*
 * Builds the visual row of a career report list in code: a NativeViewCell holding a one-row,
 * four-column grid of labels bound to an item's StartDate, Sessionid, HandsCount and Balance.
 * LoadDataTemplate makes the cell and labels. It gets the value converters it needs by key from
 * FindResource, which checks parentValues first and then the application's resources.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Linq;
using global::System.Text;

using global::Xamarin.Forms;
using global::TelviVia.NativeControls;

namespace TelviVia.Views.Career {
    public partial class Career : global::Xamarin.Forms.ContentPage {
        private sealed partial class ReportRowTemplate {
            /// <summary>
            /// Each call builds a new cell and new labels, so no two rows share a view; the
            /// bindings resolve against whatever item becomes the cell's binding context.
            /// </summary>
            internal object LoadDataTemplate() {
                var cell = new NativeViewCell();

                var grid = new Grid {
                    RowSpacing = 0d,
                    ColumnSpacing = 0d,
                    Padding = new Thickness(0d)
                };
                // Four equal star columns of weight 25 each give every label a quarter of the row,
                // e.g. 100 units of a 400-unit-wide row.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25d, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25d, GridUnitType.Star) });
                // A single fixed-height row, so every cell is 35 units tall whatever the text.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35d) });

                var dateLabel = new Label {
                    TextColor = new Color(1d, 1d, 1d, 1d),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 12d
                };
                // StartDate goes through the converter stored under "ReportDateAndTime" with
                // parameter "Date"; a null lookup result casts to null and the binding then
                // applies no converter.
                dateLabel.SetBinding(Label.TextProperty, new Binding("StartDate", converter: (IValueConverter)FindResource("ReportDateAndTime"), converterParameter: "Date"));
                Grid.SetRow(dateLabel, 0);
                Grid.SetColumn(dateLabel, 0);
                grid.Children.Add(dateLabel);

                var sessionLabel = new Label {
                    TextColor = new Color(1d, 1d, 1d, 1d),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 12d
                };
                sessionLabel.SetBinding(Label.TextProperty, new Binding("Sessionid"));
                Grid.SetRow(sessionLabel, 0);
                Grid.SetColumn(sessionLabel, 1);
                grid.Children.Add(sessionLabel);

                var handsLabel = new Label {
                    TextColor = new Color(1d, 1d, 1d, 1d),
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 14d
                };
                handsLabel.SetBinding(Label.TextProperty, new Binding("HandsCount"));
                Grid.SetRow(handsLabel, 0);
                Grid.SetColumn(handsLabel, 2);
                grid.Children.Add(handsLabel);

                // No fixed TextColor here, because the color is bound below.
                var balanceLabel = new Label {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center,
                    FontSize = 12d
                };
                // Shows Balance with two decimals, e.g. 12.5 becomes "12.50", while a second
                // binding on the same property sets the text color through the "ReportChipsColor"
                // converter.
                balanceLabel.SetBinding(Label.TextProperty, new Binding("Balance", stringFormat: "{0:0.00}"));
                balanceLabel.SetBinding(Label.TextColorProperty, new Binding("Balance", converter: (IValueConverter)FindResource("ReportChipsColor")));
                Grid.SetRow(balanceLabel, 0);
                Grid.SetColumn(balanceLabel, 3);
                grid.Children.Add(balanceLabel);

                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// Returns the first match in parentValues order, skipping entries that are not
            /// VisualElements or have no resources. Otherwise it returns the application's entry,
            /// or null when nothing matches.
            /// </summary>
            private object FindResource(string key) {
                if (parentValues != null) {
                    foreach (var parent in parentValues) {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }
                object appValue = null;
                // The null-conditional calls skip the lookup when there is no current application
                // or resource dictionary, and a missing key leaves appValue null.
                Application.Current?.Resources?.TryGetValue(key, out appValue);
                return appValue;
            }
        }
    }
}
