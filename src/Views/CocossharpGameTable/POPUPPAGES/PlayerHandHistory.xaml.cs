/*
 * Shows a popup with a player's hand history: a list of past hands and a detail view of one hand's
 * actions, with two tap targets to switch between them. When the page appears it loads the list
 * and, if it has entries, opens on the detail view. Tapping a list row passes that hand number to
 * OnHandTap, which fetches the hand's details from the web API (the tournament or the regular
 * endpoint, chosen by IsTourney) and fills the detail list plus the view model's hand number and
 * start date. HandHistoryTemplate builds the list row cells in code, and disappearing clears both
 * lists and raises PopupClose.
 */
using TelviVia.ViewModels.GameTables;
using TelviVia.WebCall;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using TelviVia.Models;
using System.Threading.Tasks;
using TelviVia.UtilityClasses;
using Xamarin.Forms.Xaml;
using Xamarin.Forms;
using TelviVia.NativeControls;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        /// <summary>
        /// Read by OnAppearing right after LoadHandHistory; its count decides whether the page
        /// opens on the detail view or stays on the list layout.
        /// </summary>
        public ObservableCollection<object> objHandHistoryList;
        public string Blinds = "";
        /// <summary>
        /// Parsed with Convert.ToInt32 on every detail request, so it must hold a number before a
        /// hand is tapped; otherwise the fetch fails and an empty result is used.
        /// </summary>
        public string HandGameId = "";
        /// <summary>
        /// Parsed only on the tournament path, in GetTourneyHandData.
        /// </summary>
        public string TourneyId = "";
        public bool IsPageOpen;
        /// <summary>
        /// Chooses between GetTourneyHandData and GetHandData in OnHandTap.
        /// </summary>
        public bool IsTourney;
        /// <summary>
        /// Becomes the BindingContext and carries the selected hand's number and start date that
        /// OnHandTap writes.
        /// </summary>
        GameTablePopupViewModel vm = new GameTablePopupViewModel();
        /// <summary>
        /// Holds the most recent fetch result so OnHandTap can read its ObjGamestatus rows after
        /// the await.
        /// </summary>
        private HandHistoryDetails HandData;
        public PlayerHandHistory()
        {
            // Set before BindingContext and InitializeComponent so the bound hand number reads 0
            // until a hand is tapped.
            vm.HHCurentHandNo = "0";
            BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                lblHandNumber.IsVisible = false;
                lblHandBlinds.IsVisible = false;
                lblTourId.IsVisible = false;
                LoadHandHistory();
                // With at least one entry the page opens on the last-hand details and offers the
                // list button; with none, the layout from the XAML stays as it is.
                if (objHandHistoryList.Count > 0)
                {
                    OnClickReturnImage.IsVisible = false;
                    HandHistoryListGrid.IsVisible = false;
                    LastHandDetails.IsVisible = true;
                    OnClickHandHistoryImage.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnAppearing() {ex.Message} {ex.StackTrace}");
            }
        }

        public void ShowLoder(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    PageLoader.IsVisible = true;
                }
                else
                {
                    PageLoader.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Hand History-ShowLoder " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Together with OnClickReturn, flips the same four elements so that only one of the list
        /// or the details is shown, along with the button that leads to the other.
        /// </summary>
        private void OnClickHandHistory(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                LastHandDetails.IsVisible = false;
                HandHistoryListGrid.IsVisible = true;
                OnClickHandHistoryImage.IsVisible = false;
                OnClickReturnImage.IsVisible = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnClickHandHistory() {ex.Message} {ex.StackTrace}");
            }
        }

        private void OnClickReturn(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                LastHandDetails.IsVisible = true;
                OnClickHandHistoryImage.IsVisible = true;
                HandHistoryListGrid.IsVisible = false;
                OnClickReturnImage.IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnClickReturn() {ex.Message} {ex.StackTrace}");
            }

        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Pops only when a popup is on the stack; the pop task is not awaited, so this
                // handler returns before the close animation ends.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnBtnClosePopup() {ex.Message} {ex.StackTrace}");
            }
        }

        private void HandHistoryListview_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            try
            {
                dynamic selectedItem = e.Item;
                // The item is read through dynamic, so HandNumber is resolved at run time; an item
                // without it throws, and the catch only logs.
                int CurHandNo = Convert.ToInt32(selectedItem.HandNumber);
                OnHandTap(CurHandNo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History HandHistoryListview_ItemTapped() {ex.Message} {ex.StackTrace}");
            }
        }

        /// <summary>
        /// This is async void, so callers cannot await it or see its errors. Every exception is
        /// caught and logged here, and ShowLoder(false) runs whether or not the try block
        /// completes.
        /// </summary>
        public async void OnHandTap(int CurrentHandNo)
        {
            try
            {
                ShowLoder(true);
                if (IsTourney == false)
                {
                    HandData = await GetHandData(CurrentHandNo);
                }
                else
                {
                    HandData = await GetTourneyHandData(CurrentHandNo);
                }

                // A null ObjGamestatus skips filling the list, but the view still switches to the
                // details below.
                if (HandData.ObjGamestatus != null)
                {
                    LastHandDetailsListView.ItemsSource = HandData.ObjGamestatus.ToList();
                    if (HandData.ObjGamestatus.Count > 0)
                    {
                        // The hand's start date comes from the first row whose ActionValues is
                        // empty. If no such row exists, indexing [0] throws: the detail list has
                        // already been replaced, but the view switch below is skipped and the
                        // catch hides the loader.
                        List<string> handStartDates = HandData.ObjGamestatus.Where(x => x.ActionValues == "").Select(x => x.TransDate).ToList();
                        vm.HHCurentHandNo = CurrentHandNo.ToString();
                        vm.HHCurentHandStartDate = handStartDates[0].ToString();
                    }

                }
                // Same visibility state as OnClickReturn, so a tap on a list row always lands on
                // the detail view.
                LastHandDetails.IsVisible = true;
                HandHistoryListGrid.IsVisible = false;
                OnClickHandHistoryImage.IsVisible = true;
                OnClickReturnImage.IsVisible = false;
                ShowLoder(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnHandTap() {ex.Message} {ex.StackTrace}");
                ShowLoder(false);
            }
        }

        private async Task<HandHistoryDetails> GetHandData(int HandNumber)
        {
            // Created up front so that any failure returns an empty instance instead of null;
            // callers see no error beyond the trace log.
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                HandHistoryFilter hhFilter = new HandHistoryFilter
                {
                    HandId = HandNumber,
                    GameId = Convert.ToInt32(HandGameId)
                };
                // Both fetch methods differ only in this endpoint name and the added TournamentId.
                var strResult = await WebServiceCall.GetDataFromAPI("GetHandDetailsData", hhFilter);
                ObjHandData = JsonConvert.DeserializeObject<HandHistoryDetails>(strResult);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistory-GetHandData " + ex.Message.ToString());
            }
            return ObjHandData;
        }

        private async Task<HandHistoryDetails> GetTourneyHandData(int HandNumber)
        {
            // Same fallback as GetHandData: any failure, including a non-numeric TourneyId,
            // returns this empty instance.
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                HandHistoryFilter hhFilter = new HandHistoryFilter
                {
                    HandId = HandNumber,
                    GameId = Convert.ToInt32(HandGameId),
                    TournamentId = Convert.ToInt32(TourneyId)
                };
                var strResult = await WebServiceCall.GetDataFromAPI("GetTourneyHandDetailsData", hhFilter);
                ObjHandData = JsonConvert.DeserializeObject<HandHistoryDetails>(strResult);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistory-GetTourneyHandData " + ex.Message.ToString());
            }
            return ObjHandData;
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                // Clears both list sources so the next appearance starts empty until fresh data is
                // loaded.
                LastHandDetailsListView.ItemsSource = null;
                HandHistoryListview.ItemsSource = null;
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"Hand History OnDisappearing() {ex.Message} {ex.StackTrace}");
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returns false, so the press is not consumed here and the base back behaviour
            // applies.
            return false;
        }

        private sealed partial class HandHistoryTemplate
        {
            /// <summary>
            /// Owning page and the ancestor objects that CardConverter searches for a local
            /// converter resource.
            /// </summary>
            internal PlayerHandHistory root;
            internal object[] parentValues;

            internal object LoadDataTemplate()
            {
                Grid grid = new Grid
                {
                    StyleId = "ClubGrid",
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Padding = new Thickness(0)
                };

                // Star widths total 104, so each column gets its share of the row: column 1 gets
                // 15/104 and column 2 gets 20/104. The card images are placed by these column
                // indices.
                foreach (var width in new[] { 1, 15, 20, 5, 12, 12, 12, 12, 12, 3 })
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
                }
                // Row 0 is the 82-unit card row that every child is placed in; row 1 is a 3-unit
                // gap.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(82) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3) });

                Image background = new Image
                {
                    Aspect = Aspect.Fill,
                    Source = ImageSource.FromFile("HandCardsBG"),
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(5, 5, 5, 5)
                };
                Grid.SetRow(background, 0);
                Grid.SetColumn(background, 0);
                // Spans all ten columns so the background lies behind every card and label.
                Grid.SetColumnSpan(background, 10);
                grid.Children.Add(background);

                // Cards 1–3 share column 1 and cards 4–7 share column 2; their differing left and
                // right margins fan them sideways so they overlap instead of stacking.
                Image myCard1 = CardImage(1, "MyCard1", null);
                myCard1.Margin = new Thickness(2, 0, -2, 0);
                grid.Children.Add(myCard1);

                Image myCard2 = CardImage(1, "MyCard2", null);
                myCard2.Margin = new Thickness(15, 0, -15, 0);
                myCard2.IsVisible = true;
                grid.Children.Add(myCard2);

                Image myCard3 = CardImage(1, "MyCard3", null);
                myCard3.Margin = new Thickness(28, 0, -28, 0);
                myCard3.IsVisible = true;
                grid.Children.Add(myCard3);

                Image myCard4 = CardImage(2, "MyCard4", null);
                myCard4.Margin = new Thickness(1.5, 0, -1.5, 0);
                // Shifts cards 4 and 5 twelve units left on top of their margins; cards 6 and 7
                // are moved by margins alone.
                myCard4.TranslationX = -12;
                grid.Children.Add(myCard4);

                Image myCard5 = CardImage(2, "MyCard5", null);
                myCard5.Margin = new Thickness(14.5, 0, -14.5, 0);
                myCard5.TranslationX = -12;
                grid.Children.Add(myCard5);

                Image myCard6 = CardImage(2, "MyCard6", null);
                myCard6.Margin = new Thickness(18.5, 0, -14.5, 0);
                grid.Children.Add(myCard6);

                Image myCard7 = CardImage(2, "MyCard7", null);
                myCard7.Margin = new Thickness(22, 0, -35, 0);
                grid.Children.Add(myCard7);

                for (int index = 1; index <= 5; index++)
                {
                    // index + 3 puts OpenCard1 through OpenCard5 in columns 4 to 8. Only these
                    // images go through the card converter; the own-card bindings take their
                    // source as bound.
                    grid.Children.Add(CardImage(index + 3, "OpenCard" + index, CardConverter()));
                }

                Label handNumber = TextLabel(10, Color.White, LayoutOptions.Start, LayoutOptions.Start, new Thickness(10, 5, 0, 0));
                // Binds HandNumber through a format string, so a value of 12 shows as "Hands ID:
                // 12".
                handNumber.SetBinding(Label.TextProperty, new Binding("HandNumber", stringFormat: "Hands ID: {0}"));
                grid.Children.Add(handNumber);

                Label playerName = TextLabel(6, Color.White, LayoutOptions.End, LayoutOptions.Start, new Thickness(10, 0, 0, 6));
                playerName.SetBinding(Label.TextProperty, new Binding("PlayerName"));
                grid.Children.Add(playerName);

                Label netWins = TextLabel(10, Color.White, LayoutOptions.End, LayoutOptions.Center, new Thickness(0, 0, 0, 5));
                // netWins and bets get empty text and no binding, so they show nothing in this
                // cell.
                netWins.Text = "";
                grid.Children.Add(netWins);

                Label bets = TextLabel(10, Color.FromRgb(245, 99, 96), LayoutOptions.End, LayoutOptions.End, new Thickness(0, 0, 10, 5));
                bets.Text = "";
                grid.Children.Add(bets);

                return new NativeViewCell { View = grid };
            }

            /// <summary>
            /// Builds a fixed 33×46 image in row 0 of the given column, bound to the named property
            /// through an optional converter.
            /// </summary>
            static Image CardImage(int column, string path, IValueConverter converter)
            {
                Image image = new Image
                {
                    WidthRequest = 33,
                    HeightRequest = 46,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                image.SetBinding(Image.SourceProperty, new Binding(path, converter: converter));
                Grid.SetRow(image, 0);
                Grid.SetColumn(image, column);
                return image;
            }

            /// <summary>
            /// Places the label at column 0 of row 0 and widens it by columnSpan; for example, the
            /// player name with span 6 covers columns 0 to 5.
            /// </summary>
            static Label TextLabel(int columnSpan, Color textColor, LayoutOptions vertical, LayoutOptions horizontal, Thickness margin)
            {
                Label label = new Label
                {
                    TextColor = textColor,
                    FontSize = 8,
                    VerticalOptions = vertical,
                    HorizontalOptions = horizontal,
                    Margin = margin
                };
                Grid.SetRow(label, 0);
                Grid.SetColumn(label, 0);
                Grid.SetColumnSpan(label, columnSpan);
                return label;
            }

            IValueConverter CardConverter()
            {
                // Returns the first cardConverter found in the Resources of any VisualElement in
                // parentValues, checked in order, before falling back to the application
                // resources.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue("cardConverter", out var value))
                        {
                            return (IValueConverter)value;
                        }
                    }
                }
                // The indexer cast requires the application to define cardConverter when no parent
                // supplies one.
                return (IValueConverter)Application.Current.Resources["cardConverter"];
            }
        }

        #region "Dispose Methods"
        /// <summary>
        /// Calls the public Dispose, which also suppresses further finalization of this instance.
        /// </summary>
        ~PlayerHandHistory()
        {
            Dispose();
        }

        /// <summary>
        /// Created with ownsHandle false, so disposing it does not release the wrapped handle
        /// value.
        /// </summary>
        private readonly System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);

        private bool disposed = false;

        public void Dispose()
        {
               Dispose(true);
               GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeat calls, such as from both Dispose and the finalizer,
            // do nothing.
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
        #endregion
    }
}
