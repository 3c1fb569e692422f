/*
 * Builds in code the two nested item templates of the hand-history popup. LastHandDetailsTemplate
 * makes one cell per stage item. The cell has a header row with a status label, five card images,
 * a hand-strength label and an amount. Below the header, a RepeaterView lists the item's GHH
 * entries through PlayerLineTemplate. Both templates look up value converters in the owning page's
 * resources first, then in the application resources. The outer template passes its root down and
 * must have parentValues set before LoadDataTemplate runs, since it reads parentValues.Length.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using TelviVia.CustomControls;
using TelviVia.NativeControls;
using System;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
	public partial class PlayerHandHistory : PopupPage, IDisposable
	{
		private sealed partial class LastHandDetailsTemplate
		{
			internal PlayerHandHistory root;
			/// <summary>
			/// These are copied after this template's own four objects into the array handed to the
			/// row template.
			/// </summary>
			internal object[] parentValues;

			internal object LoadDataTemplate()
			{
				var cell = new NativeViewCell();
				var grid = new Grid
				{
					Padding = new Thickness(0),
					ColumnSpacing = 0,
					RowSpacing = 0
				};
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// The twelve star widths total 100, so each is a percentage; for example, column 1
				// takes 24%. The 1-star columns 0, 5, 7 and 11 are thin gaps around the card
				// columns 2, 3, 4, 6 and 8.
				foreach (var width in new[] { 1, 24, 10, 10, 10, 1, 10, 1, 10, 12, 10, 1 })
				{
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
				}

				// The repeater sits in row 1 and spans columns 1 to 11. This lines the player rows
				// up under the header and leaves the left gap column empty.
				var repeater = new RepeaterView { IsVisible = true };
				Grid.SetRow(repeater, 1);
				Grid.SetColumn(repeater, 1);
				Grid.SetColumnSpan(repeater, 11);
				repeater.SetBinding(RepeaterView.ItemsSourceProperty, "GHH");
				repeater.SetValue(RepeaterView.NoOfColumnsProperty, "1");
				var rowTemplate = new PlayerLineTemplate { root = root };
				var template = new DataTemplate(rowTemplate.LoadDataTemplate);
				// The array is laid out as [0] template, [1] repeater, [2] grid, [3] cell, then
				// the parent's entries from index 4. For example, a parentValues of length 2 gives
				// six entries, with the parent's entries at 4 and 5.
				var values = new object[parentValues.Length + 4];
				values[0] = template;
				values[1] = repeater;
				values[2] = grid;
				values[3] = cell;
				Array.Copy(parentValues, 0, values, 4, parentValues.Length);
				rowTemplate.parentValues = values;
				// parentValues is filled before the template is handed to the repeater, so any row
				// built from it sees the complete array.
				repeater.SetValue(RepeaterView.ItemTemplateProperty, template);
				grid.Children.Add(repeater);

				var header = new BoxView { BackgroundColor = Color.FromRgb(38, 38, 50) };
				Grid.SetRow(header, 0);
				Grid.SetColumn(header, 1);
				Grid.SetColumnSpan(header, 11);
				// This is the same GameStatus/HHHidePreflop binding with parameter "0" used for
				// actionAmount, so the header band and the amount show or hide together.
				header.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameStatus", converter: FindConverter("HHHidePreflop"), converterParameter: "0"));
				grid.Children.Add(header);

				var gameStatus = new Label
				{
					IsVisible = true,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					TextColor = Color.White,
					FontSize = 13,
					Margin = new Thickness(5, 0, 0, 0)
				};
				Grid.SetRow(gameStatus, 0);
				Grid.SetColumn(gameStatus, 1);
				// The span covers columns 1 to 3, so it overlaps the first two card columns.
				Grid.SetColumnSpan(gameStatus, 3);
				gameStatus.SetBinding(Label.TextProperty, new Binding("GameStatus", converter: FindConverter("HHGameStatus")));
				grid.Children.Add(gameStatus);

				// Card columns skip the gap columns 5 and 7. The index string "0" to "4" tells the
				// converter which card of ActionValues each image shows.
				grid.Children.Add(CreateFaceCard(2, "0", LayoutOptions.Center));
				grid.Children.Add(CreateFaceCard(3, "1", LayoutOptions.Center));
				grid.Children.Add(CreateFaceCard(4, "2", LayoutOptions.Center));
				grid.Children.Add(CreateFaceCard(6, "3", LayoutOptions.Start));
				grid.Children.Add(CreateFaceCard(8, "4", LayoutOptions.Start));

				var handStrength = new Label
				{
					HorizontalOptions = LayoutOptions.StartAndExpand,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					TextColor = Color.FromRgb(240, 240, 30),
					FontSize = 10,
					Margin = new Thickness(5, 0, 0, 0),
					LineBreakMode = LineBreakMode.CharacterWrap
				};
				Grid.SetRow(handStrength, 0);
				Grid.SetColumn(handStrength, 3);
				Grid.SetColumnSpan(handStrength, 6);
				handStrength.SetBinding(Label.TextProperty, "ActionValues");
				// The text is the raw ActionValues, while the HHHandStrength converter alone
				// decides whether the label shows.
				handStrength.SetBinding(VisualElement.IsVisibleProperty, new Binding("ActionValues", converter: FindConverter("HHHandStrength")));
				grid.Children.Add(handStrength);

				var actionAmount = new Label
				{
					Margin = new Thickness(0, 0, 5, 0),
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.EndAndExpand,
					TextColor = Color.White,
					FontSize = 12
				};
				Grid.SetRow(actionAmount, 0);
				Grid.SetColumn(actionAmount, 9);
				Grid.SetColumnSpan(actionAmount, 2);
				// The format "0.##" keeps at most two decimals and drops trailing zeros: 3.456
				// shows as "3.46" and 7.0 as "7".
				actionAmount.SetBinding(Label.TextProperty, new Binding("ActionAmount", stringFormat: "{0:0.##}"));
				actionAmount.SetBinding(VisualElement.IsVisibleProperty, new Binding("GameStatus", converter: FindConverter("HHHidePreflop"), converterParameter: "0"));
				grid.Children.Add(actionAmount);

				cell.View = grid;
				return cell;
			}

			/// <summary>
			/// Makes a fixed 30x35 image in row 0 of the given column, its source bound through
			/// HHFaceCards with cardIndex as the parameter.
			/// </summary>
			private Image CreateFaceCard(int column, string cardIndex, LayoutOptions horizontalOptions)
			{
				var image = new Image
				{
					HeightRequest = 35,
					WidthRequest = 30,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = horizontalOptions
				};
				Grid.SetRow(image, 0);
				Grid.SetColumn(image, column);
				image.SetBinding(Image.SourceProperty, new Binding("ActionValues", converter: FindConverter("HHFaceCards"), converterParameter: cardIndex));
				return image;
			}

			private IValueConverter FindConverter(string key)
			{
				// Page resources win over application resources. A key missing from both makes the
				// indexer below throw, and a value that is not an IValueConverter fails the cast.
				if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out var value))
				{
					return (IValueConverter)value;
				}
				return (IValueConverter)Application.Current.Resources[key];
			}
		}

		/// <summary>
		/// One player's line of a stage (an item of GHH): position, name, action, amount and stack;
		/// a winner's line in the winner colour.
		/// </summary>
		private sealed class PlayerLineTemplate
		{
			internal PlayerHandHistory root;
			internal object[] parentValues;

			internal object LoadDataTemplate()
			{
				var grid = new Grid { Padding = new Thickness(0), ColumnSpacing = 0, RowSpacing = 0 };
				// The column widths also total 100 and hold, in order, position, nickname, action,
				// amount and current credit.
				foreach (var width in new[] { 15, 30, 20, 15, 20 })
				{
					grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
				}
				grid.Children.Add(CreateLabel(0, new Binding("PlayerPosition", converter: FindConverter("HHPlayerPosition"))));
				grid.Children.Add(CreateLabel(1, new Binding("Nickname")));
				grid.Children.Add(CreateLabel(2, new Binding("ActionType", converter: FindConverter("HHPlayerAction"))));
				grid.Children.Add(CreateLabel(3, new Binding("ActionAmount", stringFormat: "{0:0.##}")));
				grid.Children.Add(CreateLabel(4, new Binding("PlayerCurrentCredit", stringFormat: "{0:0.##}")));
				// The row uses a plain ViewCell, while the stage cell uses NativeViewCell.
				return new ViewCell { View = grid };
			}

			private Label CreateLabel(int column, Binding binding)
			{
				var label = new Label { FontSize = 11, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(5, 2, 0, 2) };
				Grid.SetColumn(label, column);
				label.SetBinding(Label.TextProperty, binding);
				// Every label takes its colour from ActionType through HHWinnerTextColor, so the
				// whole line changes colour together.
				label.SetBinding(Label.TextColorProperty, new Binding("ActionType", converter: FindConverter("HHWinnerTextColor")));
				return label;
			}

			private IValueConverter FindConverter(string key)
			{
				// This uses the same lookup order as the stage template: the page's resources
				// first, then the application's.
				if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out var value))
				{
					return (IValueConverter)value;
				}
				return (IValueConverter)Application.Current.Resources[key];
			}
		}
	}
}
