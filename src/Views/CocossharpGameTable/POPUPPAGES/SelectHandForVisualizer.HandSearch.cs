/*
 * Shows a popup for filtering and listing recorded hands, then replaying the one the user taps.
 * The filters (start and end dates, game type, won, lost or all) are stored on the view model
 * `vm`, and `OnSearch_TouchCompleted` asks `vm` to run the search. The page shows `vm.HandList`
 * through a row template built in code. The calendar and the game-type list are panels that the
 * handlers toggle; opening one hides the other. A row tap closes the popup first. It then either
 * hands the hand to the replayer on top of the modal stack or pushes a new replayer.
 */
using System;
using System.Collections.ObjectModel;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.GameTableVisualizer;
using TelviVia.Views.GameTableVisualizer;
using TelviVia.Views.ActionButton;
using TelviVia.Views.Menu;
using XamForms.Controls;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SelectHandForVisualizer : PopupPage
	{
		#region fields

		static ObservableCollection<HandVisualizerDataList> _popUpHandsModels;

		private Label lblFromDate;
		private Label lblToDate;
		private Label lblGameType;
		private SubmitImage btnSearch;
		private ListView HandDetailList;
		private GameTypeList ObjGameTypeList;
		private Calendar CalendarCtrl;
		private ActivityIndicator ActPageLoder;
		/// <summary>
		/// Opened from a table (or from a replayer opened from a table): the replayer's close
		/// returns there.
		/// </summary>
		public bool IsOpenFromTable;
		/// <summary>
		/// Tells `StartDate_DateClicked` which bound the shared calendar is editing: true for the
		/// start date, false for the end date.
		/// </summary>
		bool IsStartDateCalendar;
		/// <summary>
		/// Created once per page instance, so the chosen filters and results persist when the same
		/// instance reappears.
		/// </summary>
		readonly SelectHandForVisualizerViewModel vm = new SelectHandForVisualizerViewModel();

		#endregion

		#region ctor

		/// <summary>
		/// The hand list's rows (LoadDataTemplate's layout).
		/// </summary>
		private sealed class HandDetailTemplate
		{
			/// <summary>
			/// Must be set before `LoadDataTemplate` is called, since the method dereferences it.
			/// </summary>
			internal SelectHandForVisualizer Root;

			internal object LoadDataTemplate()
			{
				// Each call builds a new `DataTemplate` and creates one cell from it.
				return ((DataTemplate)Root.LoadDataTemplate()).CreateContent();
			}
		}

		private object LoadDataTemplate()
		{
			// The factory runs once for each row the list creates, so every row gets its own
			// controls, bindings and event subscription.
			return new DataTemplate(() =>
			{
				// The star widths add up to 107, and each column gets its share of the width. For
				// example, at width 321 the first column gets 321*20/107 = 60 and the card column
				// gets 321*42/107 = 126.
				ColumnDefinition Column1 = new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) };
				ColumnDefinition Column2 = new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) };
				ColumnDefinition Column3 = new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) };
				ColumnDefinition Column4 = new ColumnDefinition { Width = new GridLength(42, GridUnitType.Star) };
				// Gives every row the same fixed 40-unit height.
				RowDefinition Row1 = new RowDefinition { Height = new GridLength(40) };
				ViewCell bindCell = new ViewCell();
				{
					Grid grdDetails = new Grid
					{
						RowSpacing = 0,
						ColumnSpacing = 0,
						RowDefinitions =
						{
							Row1
						},
						ColumnDefinitions =
						{
							Column1,
							Column2,
							Column3,
							Column4
						}
					};

					Label lblId = new Label
					{
						TextColor = Color.White,
						LineBreakMode = LineBreakMode.NoWrap,
						Margin = new Thickness(4,0,2,0),
						HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Start"),
						VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center")
					};
					lblId.SetBinding(Label.TextProperty, new Binding { Path = "HandID" });
					// In `Children.Add(view, left, top)` the numbers are column and then row, so
					// the hand ID goes in the first column.
					grdDetails.Children.Add(lblId, 0, 0);

					Label lblNamez = new Label
					{
						TextColor = Color.White,
						LineBreakMode = LineBreakMode.NoWrap,
						Margin = new Thickness(0,0,2,0),
						HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Start"),
						VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center")
					};
					lblNamez.SetBinding(Label.TextProperty, new Binding { Path = "WinnerName" });
					grdDetails.Children.Add(lblNamez, 1, 0);

					Label lblPot = new Label
					{
						TextColor = Color.White,
						LineBreakMode = LineBreakMode.NoWrap,
						Margin = new Thickness(0, 0, 2, 0),
						HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
						VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center")
					};
					// The converter runs first and `StringFormat` is then applied to its output. A
					// numeric result keeps at most two decimals, while a string result passes
					// through unchanged.
					lblPot.SetBinding(Label.TextProperty, new Binding { Path = "PotValue", Converter = FindConverter("BigNumberToKMBConverter"), StringFormat = "{0:0.##}" });
					grdDetails.Children.Add(lblPot, 2, 0);


					// Holds up to seven card images in the widest column, all bound to the same
					// `WinnerCards` value.
					StackLayout hands = new StackLayout
					{
						FlowDirection = (FlowDirection)new FlowDirectionConverter().ConvertFromInvariantString("MatchParent"),
						Spacing = 1,
						HorizontalOptions = LayoutOptions.Center,
						Orientation = StackOrientation.Horizontal
					};
					{
						Image hand1 = new Image()
						{
							HeightRequest = 20,
							WidthRequest = 15
						};
						// `ConverterParameter` selects the card index within `WinnerCards`. Only
						// indices 2 to 6 have a visibility binding, so the first two images are
						// always shown.
						hand1.SetBinding(Image.SourceProperty, new Binding { Path = "WinnerCards",Converter = FindConverter("HHFaceCards"),ConverterParameter = "0" });
						hand1.VerticalOptions = LayoutOptions.Center;
						hand1.HorizontalOptions = LayoutOptions.Center;
						hands.Children.Add(hand1);

						Image hand2 = new Image()
						{
							HeightRequest = 20,
							WidthRequest = 15
						};
						hand2.SetBinding(Image.SourceProperty, new Binding { Path = "WinnerCards", Converter = FindConverter("HHFaceCards"), ConverterParameter = "1" });
						hand2.VerticalOptions = LayoutOptions.Center;
						hand2.HorizontalOptions = LayoutOptions.Center;
						hands.Children.Add(hand2);

						Image hand3 = new Image()
						{
							HeightRequest = 20,
							WidthRequest = 15
						};
						hand3.SetBinding(Image.SourceProperty, new Binding { Path = "WinnerCards", Converter = FindConverter("HHFaceCards"), ConverterParameter = "2" });
						// The visibility converter gets the same index as the image source, so it
						// decides whether the third card shows.
						hand3.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "WinnerCards", Converter = FindConverter("HHFaceCardsVisibility"), ConverterParameter = "2" });
						hand3.VerticalOptions = LayoutOptions.Center;
						hand3.HorizontalOptions = LayoutOptions.Center;
						hands.Children.Add(hand3);

						Image hand4 = new Image()
						{
							HeightRequest = 20,
							WidthRequest = 15
						};
						hand4.SetBinding(Image.SourceProperty, new Binding { Path = "WinnerCards", Converter = FindConverter("HHFaceCards"), ConverterParameter = "3" });
						hand4.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "WinnerCards", Converter = FindConverter("HHFaceCardsVisibility"), ConverterParameter = "3" });
						hand4.VerticalOptions = LayoutOptions.Center;
						hand4.HorizontalOptions = LayoutOptions.Center;
						hands.Children.Add(hand4);

						Image hand5 = new Image()
						{
							HeightRequest = 20,
							WidthRequest = 15
						};
						hand5.SetBinding(Image.SourceProperty, new Binding { Path = "WinnerCards", Converter = FindConverter("HHFaceCards"), ConverterParameter = "4" });
						hand5.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "WinnerCards", Converter = FindConverter("HHFaceCardsVisibility"), ConverterParameter = "4" });
						hand5.VerticalOptions = LayoutOptions.Center;
						hand5.HorizontalOptions = LayoutOptions.Center;
						hands.Children.Add(hand5);

						Image hand6 = new Image()
						{
							HeightRequest = 20,
							WidthRequest = 15
						};
						hand6.SetBinding(Image.SourceProperty, new Binding { Path = "WinnerCards", Converter = FindConverter("HHFaceCards"), ConverterParameter = "5" });
						hand6.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "WinnerCards", Converter = FindConverter("HHFaceCardsVisibility"), ConverterParameter = "5" });
						hand6.VerticalOptions = LayoutOptions.Center;
						hand6.HorizontalOptions = LayoutOptions.Center;
						hands.Children.Add(hand6);

						Image hand7 = new Image()
						{
							HeightRequest = 20,
							WidthRequest = 15
						};
						hand7.SetBinding(Image.SourceProperty, new Binding { Path = "WinnerCards", Converter = FindConverter("HHFaceCards"), ConverterParameter = "6" });
						hand7.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "WinnerCards", Converter = FindConverter("HHFaceCardsVisibility"), ConverterParameter = "6" });
						hand7.VerticalOptions = LayoutOptions.Center;
						hand7.HorizontalOptions = LayoutOptions.Center;
						hands.Children.Add(hand7);

					}
					// Column 3 is the 42-star column.
					grdDetails.Children.Add(hands, 3, 0);

					// Each row subscribes on creation, and the handler reads the row's
					// BindingContext as a HandVisualizerDataList, which is null when the context is
					// another type.
					bindCell.Appearing += Cell_OnAppearing;

					bindCell.View = grdDetails;
				}

				return bindCell;
			});
		}

		/// <summary>
		/// Checks the page's own resources first and falls back to the application's. The
		/// application indexer throws if the key is missing, and the cast throws if the resource is
		/// not an `IValueConverter`.
		/// </summary>
		private IValueConverter FindConverter(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out object value))
				return (IValueConverter)value;
			return (IValueConverter)Application.Current.Resources[key];
		}

		#endregion

		#region methods

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Runs on every appearing, so a reopened instance binds to the same `vm` and shows its
			// earlier results.
			BindingContext = vm;
			HandDetailList.ItemsSource = vm.HandList;
		}

		void OnBtnClosePopup(object sender, EventArgs e)
		{
			try
			{
				// Closes with animation, unlike a row tap, which removes the popup without
				// animation before opening the replayer.
				PopupNavigation.Instance.RemovePageAsync(this, true);
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error SelectHandForVisualizer-OnBtnClosePopup " + ex.Message);
			}
		}

		void OnShowCalendar(object sender, EventArgs e)
		{
			// The calendar toggles whichever button is pressed. So pressing the start button and
			// then the end button sets the end flag but hides the calendar.
			IsStartDateCalendar = true;
			// Hides the game-type list so that only one panel is open at a time.
			ObjGameTypeList.IsVisible = false;
			CalendarCtrl.IsVisible = !CalendarCtrl.IsVisible;
		}

		void OnShowCalendarForEndDate(object sender, EventArgs e)
		{
			IsStartDateCalendar = false;
			ObjGameTypeList.IsVisible = false;
			CalendarCtrl.IsVisible = !CalendarCtrl.IsVisible;
		}

		void StartDate_DateClicked(object sender, DateTimeEventArgs e)
		{
			try
			{
				// The calendar hides only if `SetDate` returns normally; on an exception it stays
				// open and the error is logged.
				vm.SetDate(e.DateTime, IsStartDateCalendar);
				CalendarCtrl.IsVisible = false;
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error SelectHandForVisualizer-StartDate_DateClicked " + ex.Message);
			}
		}

		void OnShowGameTypeList(object sender, EventArgs e)
		{
			// The mirror of the calendar handlers: it closes the calendar and toggles the list.
			CalendarCtrl.IsVisible = false;
			ObjGameTypeList.IsVisible = !ObjGameTypeList.IsVisible;
		}

		void ObjGameTypeList_OnSelectGameType(string GameName, string GameId)
		{
			// Name and id are stored together, and the list closes once a choice is made.
			vm.SelectedGameName = GameName;
			vm.SelectedGameId = GameId;
			ObjGameTypeList.IsVisible = false;
		}

		void OnWonHandsTap(object sender, EventArgs e)
		{
			// The three tap handlers choose between the single-letter codes W, L and A.
			vm.HandResult = "W";
		}

		void OnLostHandsTap(object sender, EventArgs e)
		{
			vm.HandResult = "L";
		}

		void OnAllHandsTap(object sender, EventArgs e)
		{
			vm.HandResult = "A";
		}

		async void OnSearch_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
		{
			// Closes both panels before the search, so neither stays open over the results.
			CalendarCtrl.IsVisible = false;
			ObjGameTypeList.IsVisible = false;
			await vm.SearchHands();
		}

		/// <summary>
		/// Replays the chosen hand: in the replayer already open (its filter button opened this
		/// page), else in a new one.
		/// </summary>
		async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				// Tapped items of any other type are ignored, and the popup stays open.
				if (!(e.Item is HandVisualizerDataList objHand))
					return;
				// Removed before the modal stack is read below, so the stack is read with this
				// popup gone.
				await PopupNavigation.Instance.RemovePageAsync(this, false);
				// Reuses a replayer only if it is the top modal page. An empty stack or another
				// page type gives null and leads to a new one.
				var objVisualizer = Application.Current.MainPage.Navigation.ModalStack.LastOrDefault() as GameTableHandVisualizer;
				if (objVisualizer == null)
				{
					// `IsOpenFromTable` is only applied to a newly created replayer; a reused one
					// keeps its own setting.
					objVisualizer = new GameTableHandVisualizer { VisualizerOpenFromTable = IsOpenFromTable };
					await Application.Current.MainPage.Navigation.PushModalAsync(objVisualizer, false);
				}
				// The same call loads the hand whether the replayer was reused or just pushed.
				objVisualizer.VisualizerDetails(objHand);
			}
			catch (Exception ex)
			{
				// Failures are only logged. Since the popup is removed early, it may already be
				// closed when this runs.
				ModCommon.TraceLog("Error SelectHandForVisualizer-Handle_ItemTapped " + ex.Message);
			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

		async void Cell_OnAppearing(object sender, EventArgs e)
		{
			// The as cast yields null rather than throwing when the context is not a
			// HandVisualizerDataList.
			var __cell = ((Cell)sender).BindingContext as HandVisualizerDataList;
		}

		#endregion
	}
}
