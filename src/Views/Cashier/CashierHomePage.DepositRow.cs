/*
 * Builds the view for one deposit row in code: a two-column grid holding the formatted amount, the
 * converted transaction date and a divider along the bottom. LoadDataTemplate creates the
 * controls. FindResource supplies the converter and divider colour, looking first through
 * parentValues and then in the application resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace TelviVia.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
        private sealed partial class DepositRowTemplate
        {
            internal object[] parentValues;
            internal CashierHomePage root;

            internal object LoadDataTemplate()
            {
                var grid = new Grid();
                // Two equal star columns split the row width in half between amount and date.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.Margin = new Thickness(5d);

                var amountLabel = new Label();
                Grid.SetRow(amountLabel, 0);
                Grid.SetColumn(amountLabel, 0);
                // The format "{0:0.00}" always shows two decimals, so 1234.5 displays as
                // "1234.50".
                amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", stringFormat: "{0:0.00}"));
                amountLabel.TextColor = new Color(1d, 1d, 1d, 1d);
                amountLabel.FontSize = 12d;
                amountLabel.Margin = new Thickness(20d, 0d, 0d, 0d);
                grid.Children.Add(amountLabel);

                var dateLabel = new Label();
                Grid.SetColumn(dateLabel, 1);
                var dateConverter = (IValueConverter)FindResource("utcdateTimeToDateConverter");
                // The converter runs before the string format. The escaped colon keeps "hh:mm"
                // literal, giving month, day and year, then a 12-hour time with AM/PM.
                dateLabel.SetBinding(Label.TextProperty, new Binding("TransDate", converter: dateConverter, stringFormat: "{0:MMM dd, yyyy - hh\\:mm tt}"));
                dateLabel.FontSize = 12d;
                dateLabel.TextColor = new Color(1d, 1d, 1d, 1d);
                grid.Children.Add(dateLabel);

                var divider = new BoxView();
                divider.HeightRequest = 1d;
                divider.BackgroundColor = (Color)FindResource("DarkBackgroundColor");
                // Spanning both columns with End alignment draws the 1-unit line across the full
                // bottom of the row.
                Grid.SetColumnSpan(divider, 2);
                divider.VerticalOptions = LayoutOptions.End;
                grid.Children.Add(divider);

                return grid;
            }

            private object FindResource(string key)
            {
                if (parentValues != null)
                {
                    // The first element in array order that holds the key wins, so earlier entries
                    // shadow later ones and the application.
                    foreach (object value in parentValues)
                    {
                        var element = value as VisualElement;
                        if (element != null && element.Resources != null && element.Resources.TryGetValue(key, out object resource))
                            return resource;
                    }
                }

                var application = Application.Current;
                if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out object applicationResource))
                    return applicationResource;

                // Reached when no parent and no application holds the key, or Application.Current
                // is null, so building the row fails.
                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }
        }

        private sealed partial class ub
        {
        }
    }
}
