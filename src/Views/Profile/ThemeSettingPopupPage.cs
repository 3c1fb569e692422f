/*
 * Builds, in code, the visual tree for one back-card entry: a 5-row, 4-column grid holding the
 * card image, a selection marker laid over the same cell, and a name label below. Every varying
 * value comes from bindings on the item's binding context, so one template serves each item in the
 * list.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace TelviVia.Views.Profile
{
	public partial class ThemeSettingPopupPage : global::Rg.Plugins.Popup.Pages.PopupPage
	{
		private sealed partial class BackcardItemsCLSTemplate
		{
			internal object[] parentValues;
			internal ThemeSettingPopupPage root;

			/// <summary>
			/// Returns a new grid on each call, so every item gets its own views and no view is
			/// shared between items.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var grid = new global::Xamarin.Forms.Grid();

				// Fixed row heights total 2.5 + 10 + 50 + 30 + 2.5 = 95 units. Row 2 holds the
				// images and row 3 the label.
				grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new GridLength(2.5, GridUnitType.Absolute) });
				grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new GridLength(10, GridUnitType.Absolute) });
				grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new GridLength(50, GridUnitType.Absolute) });
				grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) });
				grid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = new GridLength(2.5, GridUnitType.Absolute) });

				// Star widths split the width in the ratio 2.5:50:20:2.5. For example, at 75 units
				// wide, columns 1 and 2 together get 70 units.
				grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });

				var backCardImage = new global::Xamarin.Forms.Image
				{
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					WidthRequest = 25d,
					HeightRequest = 35d,
					Margin = new Thickness(0d, 1d, 0d, -1d)
				};
				backCardImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new Binding("BackCardImage"));
				global::Xamarin.Forms.Grid.SetRow(backCardImage, 2);
				global::Xamarin.Forms.Grid.SetColumn(backCardImage, 1);
				global::Xamarin.Forms.Grid.SetColumnSpan(backCardImage, 2);
				grid.Children.Add(backCardImage);

				// This image shares the card image's cell and is added after it, so it draws on
				// top of the card.
				var selectedImage = new global::Xamarin.Forms.Image
				{
					Source = "SelectedBackcard",
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.Center,
					Aspect = Aspect.AspectFit,
					Margin = new Thickness(0d, 0d, 0d, 0d)
				};
				global::Xamarin.Forms.Grid.SetRow(selectedImage, 2);
				global::Xamarin.Forms.Grid.SetColumn(selectedImage, 1);
				global::Xamarin.Forms.Grid.SetColumnSpan(selectedImage, 2);
				// Visibility follows the ImageOpacity2 property, which has to resolve to a bool
				// for the marker to show or hide.
				selectedImage.SetBinding(VisualElement.IsVisibleProperty, new Binding("ImageOpacity2"));
				grid.Children.Add(selectedImage);

				var nameLabel = new global::Xamarin.Forms.Label
				{
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					VerticalOptions = LayoutOptions.Start,
					TextColor = Color.FromRgb(0xF7, 0xC6, 0x39),
					FontAttributes = FontAttributes.Bold,
					FontSize = 13d,
					Margin = new Thickness(0d, 0d, 0d, 10d)
				};
				// Uses the same column span as the images, so the centred text sits under the
				// card.
				global::Xamarin.Forms.Grid.SetRow(nameLabel, 3);
				global::Xamarin.Forms.Grid.SetColumn(nameLabel, 1);
				global::Xamarin.Forms.Grid.SetColumnSpan(nameLabel, 2);
				nameLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, new Binding("BackCardDisplayName"));
				grid.Children.Add(nameLabel);

				return grid;
			}
		}
	}
}
