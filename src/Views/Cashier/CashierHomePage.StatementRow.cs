/*
 * Builds the row template for a cashier payment statement list. Each row is a single 60-unit-high,
 * six-column Grid wrapped in a ViewCell. The Grid holds a date badge image with the transaction
 * date drawn over it, then the amount, the transaction mode and the source. The labels bind to
 * each item's TransDate, Amount, TransMode and Source properties. The factory lambda runs once for
 * every cell the list creates, so every row gets its own controls.
 */
using Rg.Plugins.Popup.Services;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.CommanPages;
using TelviVia.ViewModels.Cashier;
using Xamarin.Forms;
using Xamarin.Essentials;
using TelviVia.Views.ActionButton;
using TelviVia.NativeControls;
using Rg.Plugins.Popup.Pages;
using Plugin.Multilingual;

namespace TelviVia.Views.Cashier
{
    public partial class CashierHomePage : ContentPage
    {
		/// <summary>
		/// we return a DataTemplate that describes how we want each row to be rendered
		/// </summary>
		public DataTemplate CachierPaymentStatementTemplate = new DataTemplate(() =>
		{
            //Grid
            var cahierTransactionGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = 0
            };
            //Column Definations
            cahierTransactionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // The star weights add up to 100 (1+20+32+15+31+1), so each reads as a percentage of
            // the row width; the amount column, for example, takes 32%. Nothing is placed in the
            // outer 1-star columns, so they only act as thin side margins.
            cahierTransactionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            cahierTransactionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) });
            cahierTransactionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            cahierTransactionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(31, GridUnitType.Star) });
            cahierTransactionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Row Definations
            cahierTransactionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });


            //DateLabel
            var transDateImage = new Image
            {
                Source = "date_bg",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 75,
                HeightRequest = 34,
            };

            // The image and the date label share row 0, column 1. The label is added later, so it
            // is drawn on top of the badge image.
            transDateImage.SetValue(Grid.RowProperty, 0);
            transDateImage.SetValue(Grid.ColumnProperty, 1);
            cahierTransactionGrid.Children.Add(transDateImage);

            var transDateLabel = new Label
			{
                FontSize = 10,
                TextColor = Color.White
            };
            // The converter is looked up in the application resources each time a cell is built,
            // so the dateTimeToDateConverter key must be registered before the list shows its
            // first row.
            transDateLabel.SetBinding(Label.TextProperty, new Binding("TransDate", converter: (IValueConverter)Application.Current.Resources["dateTimeToDateConverter"]));
            transDateLabel.SetValue(Grid.RowProperty, 0);
            transDateLabel.SetValue(Grid.ColumnProperty, 1);
            transDateLabel.VerticalOptions = LayoutOptions.Center;
            transDateLabel.HorizontalOptions = LayoutOptions.Center;
            cahierTransactionGrid.Children.Add(transDateLabel);

			//AmountLabel
			//Create boundLabel
			var amountLabel = new Label
			{
				FontSize = 12,
				TextColor = Color.White
			};

			//bind our property to text property
			amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", stringFormat:  "{0:0.00}"));
            // The "{0:0.00}" format always shows two decimals: 12.5 becomes "12.50" and 3 becomes
            // "3.00".
            amountLabel.SetValue(Grid.RowProperty, 0);
            amountLabel.SetValue(Grid.ColumnProperty, 2);
			amountLabel.VerticalOptions = LayoutOptions.Center;
			amountLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            cahierTransactionGrid.Children.Add(amountLabel);

			//TransModeLabel
			var modeTransactionLabel = new Label
            {
                FontSize = 12,
                TextColor = Color.White
            };
            // This is a plain path binding with no converter, so TransMode is shown as its string
            // value.
            modeTransactionLabel.SetBinding(Label.TextProperty, "TransMode");
            modeTransactionLabel.SetValue(Grid.RowProperty, 0);
            modeTransactionLabel.SetValue(Grid.ColumnProperty, 3);
			modeTransactionLabel.VerticalOptions = LayoutOptions.Center;
			modeTransactionLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            cahierTransactionGrid.Children.Add(modeTransactionLabel);

			//SourceLabel
			var sourceLabel = new Label
			{
				FontSize = 12,
				TextColor = Color.White
			};
            // The source label is placed in the widest text column after the amount column,
            // starting from the left edge.
            sourceLabel.SetBinding(Label.TextProperty, "Source");
            sourceLabel.SetValue(Grid.RowProperty, 0);
            sourceLabel.SetValue(Grid.ColumnProperty, 4);
			sourceLabel.VerticalOptions = LayoutOptions.Center;
			sourceLabel.HorizontalOptions = LayoutOptions.StartAndExpand;
            cahierTransactionGrid.Children.Add(sourceLabel);

			// The Grid is wrapped in a ViewCell because a list's item template must produce a cell
			// rather than a bare view.
			return new ViewCell()
			{
				View = cahierTransactionGrid
			};
		});
	}
}
