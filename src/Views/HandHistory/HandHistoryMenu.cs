/*
 * Lists one career session's hands from the hand-list web call and opens a tapped hand in the
 * replayer. The constructor records the page the user sees (the top modal page, otherwise the main
 * page, unwrapped from a NavigationPage) before building the layout. OnAppearing fetches only once
 * and keeps the hands at the session's table. A tap copies the whole list into the shared
 * ModCommon.ObjHandVisualizerList before pushing the replayer modally. Back can put a new career
 * page underneath before popping.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels;
using TelviVia.Views.GameTableVisualizer;
using TelviVia.WebCall;
using Xamarin.Forms;

namespace TelviVia.Views.HandHistory
{
    /// <summary>
    /// The hands of one career report session (the player's hands at one table on one day); a
    /// tapped hand plays in the replayer. The page takes the place of the page it is opened from.
    /// </summary>
    public class HandHistoryMenu : ContentPage
    {
        /// <summary>
        /// The page shown when this one was made: the page it takes the place of.
        /// </summary>
        public CallingPage CallingPageFromHandHistoryMenu { get; }

        readonly bool IsFromCareer;
        readonly ClubGameList Session;
        readonly ObservableCollection<HandVisualizerDataList> HandList = new ObservableCollection<HandVisualizerDataList>();
        ActivityIndicator ActPageLoder;
        /// <summary>
        /// Set on first appearing, so coming back from the modal replayer neither fetches again nor
        /// appends the same hands a second time.
        /// </summary>
        bool IsLoaded;

        public HandHistoryMenu(bool IsFromCareer, ClubGameList Session)
        {
            this.IsFromCareer = IsFromCareer;
            this.Session = Session;
            var modals = Application.Current.MainPage.Navigation.ModalStack;
            // The topmost modal page is what the user sees; with no modals it is the main page.
            Page shown = modals.Count > 0 ? modals[modals.Count - 1] : Application.Current.MainPage;
            // A NavigationPage is unwrapped to its current page, so ActivePage is the visible
            // content page, not its container.
            CallingPageFromHandHistoryMenu = new CallingPage { ActivePage = (shown as NavigationPage)?.CurrentPage ?? shown };
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        /// <summary>
        /// Header (back, title), the session's line, the column heads and the hand list.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = Color.FromHex("#191919");
            var grid = new Grid { RowSpacing = 0 };
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var header = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = new Thickness(10, 0) };
            var ImgBack = new Image { Source = "icon_back", WidthRequest = 30, VerticalOptions = LayoutOptions.Center };
            var tap = new TapGestureRecognizer();
            tap.Tapped += OnBackTap;
            ImgBack.GestureRecognizers.Add(tap);
            header.Children.Add(ImgBack);
            header.Children.Add(new Label { Text = "HAND HISTORY", TextColor = Color.White, FontSize = 18, HorizontalOptions = LayoutOptions.CenterAndExpand, VerticalOptions = LayoutOptions.Center });
            grid.Children.Add(header, 0, 0);

            grid.Children.Add(Row(Color.FromHex("#CEBE63"), Session.StartDate.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture), Session.Sessionid,
                "Hands: " + Session.HandsCount, Session.Balance.ToString("0.00", CultureInfo.InvariantCulture)), 0, 1);
            var heads = Row(Color.White, "Hand", "Time", "Winner(s)", "Pot");
            heads.BackgroundColor = Color.Black;
            grid.Children.Add(heads, 0, 2);

            var HandDetailList = new ListView { BackgroundColor = Color.FromHex("#292D33"), HasUnevenRows = true, SeparatorVisibility = SeparatorVisibility.None, ItemsSource = HandList };
            HandDetailList.ItemTemplate = new DataTemplate(() =>
            {
                var row = Row(Color.White, null, null, null, null);
                string[] paths = { "HandID", "Date", "WinnerName", "PotValue" };
                for (int i = 0; i < paths.Length; i++)
                    row.Children[i].SetBinding(Label.TextProperty, i == 1 ? new Binding(paths[i], converter: new HandTimeConverter()) : new Binding(paths[i]));
                return new ViewCell { View = row };
            });
            HandDetailList.ItemTapped += Handle_ItemTapped;
            grid.Children.Add(HandDetailList, 0, 3);

            ActPageLoder = new ActivityIndicator { Color = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, IsVisible = false };
            grid.Children.Add(ActPageLoder, 0, 3);
            Content = grid;
        }

        /// <summary>
        /// Four equal columns of labels, 35 units high.
        /// </summary>
        static Grid Row(Color color, params string[] texts)
        {
            var row = new Grid { ColumnSpacing = 0, HeightRequest = 35 };
            // One star column per text, so four texts give four equal columns; the item template
            // passes four nulls to get empty labels that it then binds by index.
            for (int i = 0; i < texts.Length; i++)
            {
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                row.Children.Add(new Label { Text = texts[i], TextColor = color, FontSize = 12, LineBreakMode = LineBreakMode.NoWrap, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center }, i, 0);
            }
            return row;
        }

        /// <summary>
        /// The hand's time of day from its "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        sealed class HandTimeConverter : IValueConverter
        {
            /// <summary>
            /// A value that parses is shown as its time of day in HH:mm:ss; anything that fails to
            /// parse, null included, is shown unchanged.
            /// </summary>
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
                DateTime.TryParse(value as string, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date.ToString("HH:mm:ss", CultureInfo.InvariantCulture) : value;

            /// <summary>
            /// The binding only goes from source to label, so converting back is never needed.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            if (IsLoaded)
                return;
            // Set before the await, so an OnAppearing that comes during the fetch also returns
            // early.
            IsLoaded = true;
            try
            {
                ActPageLoder.IsVisible = ActPageLoder.IsRunning = true;
                // The player's hands of the session's day and game; the session is those at its table.
                string day = Session.StartDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                // FromDate and ToDate are the same day, so the call asks for that one day's hands
                // of the session's game.
                var filter = new VisualizerHandFilter
                {
                    UserEmail = App.objMainUserViewModel.UserEmail,
                    FromDate = day,
                    ToDate = day,
                    GameId = Session.GameID.ToString(CultureInfo.InvariantCulture),
                    HandResult = "A"
                };
                var strResult = await WebServiceCall.GetDataFromAPI("GetVisualizerHandList", filter);
                var objData = JsonConvert.DeserializeObject<VisualizerHandListData>(strResult);
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The filter has no table, so this check keeps only the hands played at the
                    // session's table.
                    foreach (var objHand in objData.HandList.Where(h => h.tableid == Session.TableId))
                        HandList.Add(objHand);
                    if (HandList.Count == 0)
                        CustomToast.ShortMessage("No Hand found!!");
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistoryMenu-OnAppearing " + ex.Message);
            }
            finally
            {
                // Runs on success and on failure alike, so the spinner never stays on.
                ActPageLoder.IsVisible = ActPageLoder.IsRunning = false;
            }
        }

        /// <summary>
        /// Replays the chosen hand; the replayer's previous/next run over the session's hands.
        /// </summary>
        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (!(e.Item is HandVisualizerDataList objHand))
                    return;
                // Clearing first leaves the shared list with exactly this session's hands, in the
                // order shown, for the replayer's previous and next.
                ModCommon.ObjHandVisualizerList.Clear();
                ModCommon.ObjHandVisualizerList.AddRange(HandList);
                var objVisualizer = new GameTableHandVisualizer { VisualizerOpenFromTable = false };
                await Application.Current.MainPage.Navigation.PushModalAsync(objVisualizer, false);
                // Called only after the push completes, so the replayer page is on screen when it
                // gets the hand.
                objVisualizer.VisualizerDetails(objHand);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistoryMenu-Handle_ItemTapped " + ex.Message);
            }
        }

        /// <summary>
        /// Opened from the career report, the career page comes back in this page's place.
        /// </summary>
        async void OnBackTap(object sender, EventArgs e)
        {
            try
            {
                // A new Career page is placed under this one, so the pop lands on it; otherwise
                // the pop returns to whatever page was beneath.
                if (IsFromCareer)
                    Navigation.InsertPageBefore(new Career.Career(), this);
                await Navigation.PopAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HandHistoryMenu-OnBackTap " + ex.Message);
            }
        }
    }
}
