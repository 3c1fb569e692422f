/*
 * Builds and drives a tournament lobby page. It loads tournaments through a TournamentViewModel,
 * filters them by game tab and panel filters, and shows them in a list or a two-column grid. On
 * appearing, refresh, Clear or a main-thread rebuild, SetDataToList filters the view model's
 * AllTourneys into a new Items collection. The tab images, filter panel, menus and shared
 * FrameTourn backdrop are toggled by visibility and opacity. The IsClicked flag stops a second
 * details page from being pushed while one is opening.
 */
using Newtonsoft.Json;
using Rg.Plugins.Popup.Extensions;

using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Tournament;
using TelviVia.Views.GlobalTournaments;

using MR.Gestures;

using System;
using System.Collections.ObjectModel;
using System.Linq;

using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Lobby
{
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
        #region Layout
        Xamarin.Forms.ContentPage ContentPageLobby;
        Xamarin.Forms.Grid MainGrid;
        Xamarin.Forms.Image BtnAllGames;
        Xamarin.Forms.Image BtnAllGames_Over;
        Xamarin.Forms.Image BtnTexas;
        Xamarin.Forms.Image BtnTexas_Over;
        Xamarin.Forms.Image BtnOmaha;
        Xamarin.Forms.Image BtnOmaha_Over;
        Xamarin.Forms.Image BtnFilter;
        /// <summary>
        /// Single-column view of the tournaments. Cell_Rotated makes it the opposite visibility of
        /// TourneyList2.
        /// </summary>
        Xamarin.Forms.ListView TourneyList1;
        /// <summary>
        /// Two-column grid. Its FlowItemsSource is reassigned on every SetDataToList, because each
        /// call builds a new Items collection.
        /// </summary>
        DLToolkit.Forms.Controls.FlowListView TourneyList2;
        Xamarin.Forms.ActivityIndicator ActPageLoder;
        /// <summary>
        /// Shared backdrop. It is shown whenever the filter panel or a menu is open and hidden when
        /// they close.
        /// </summary>
        Xamarin.Forms.BoxView FrameTourn;
        Xamarin.Forms.Image ImgNoDataFound;
        TelviVia.Views.Menu.TourneyFilters TourneyFilterOption;
        TelviVia.Views.Menu.MenuOption MenuOption;
        TelviVia.Views.IPhone.IPhoneMenuOption IPhoneMenuOption;
        TelviVia.NativeControls.NativeLabel lblGeastureLable;
        Xamarin.Forms.Image IconSwipeDownGesture;

        /// <summary>
        /// Loads the row template of the list (the body is in NewTourneyLobby.cs).
        /// </summary>
        private sealed partial class ListTemplateLoader
        {
            internal object[] parentValues;
            internal NewTourneyLobby root;
        }

        /// <summary>
        /// Loads the card template of the two-column grid (LoadTourneyItemTemplate).
        /// </summary>
        private sealed class FlowTemplateLoader
        {
            internal object[] parentValues;
            internal NewTourneyLobby root;

            /// <summary>
            /// Delegates to the page, so root must be set before the template is requested.
            /// </summary>
            internal object LoadDataTemplate()
            {
                return root.LoadTourneyItemTemplate();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Created once in the constructor and kept for the page's lifetime. It is both the binding
        /// context and the data source.
        /// </summary>
        TournamentViewModel vm;
        /// <summary>
        /// The tab: "AT" all, "TX" Texas, "OM" Omaha.
        /// </summary>
        string GameType = "AT";
        /// <summary>
        /// True while a tapped tournament's details page is opening. Handle_ItemTapped ignores taps
        /// until its finally block resets it.
        /// </summary>
        bool IsClicked = false;
        /// <summary>
        /// Makes Dispose idempotent: a second call returns before unhooking again.
        /// </summary>
        bool disposed = false;
        #endregion

        public NewTourneyLobby()
        {
            vm = new TournamentViewModel();
            // The binding context is set before InitializeComponent, so elements created there
            // find the view model already in place.
            BindingContext = vm;
            InitializeComponent();
            // Unhooked in Dispose(bool).
            vm.OnRefreshTap += LoadTourneyData;
            MessagingCenter.Subscribe<App>(Application.Current as App, "SetMenuOptionTabActive", (sender) =>
            {
                // Passes true when neither menu is visible, so the message opens the menu; if
                // either is open it closes.
                MenuOption_OnMenuClicked(!(MenuOption.IsVisible || IPhoneMenuOption.IsVisible));
            });
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            LoadTourneyData();
        }

        #region Data
        /// <summary>
        /// Loads every tournament and shows those of the tab that the filters keep. This is async
        /// void, so its errors are caught here.
        /// </summary>
        public async void LoadTourneyData()
        {
            try
            {
                // Without a signed-in user id nothing is fetched. The finally block still runs and
                // clears the busy and refreshing flags, so a pull-to-refresh spinner stops.
                if (App.objMainUserViewModel == null || string.IsNullOrEmpty(App.objMainUserViewModel.UserId))
                    return;
                vm.IsBusy = true;
                await vm.GetTourneyLobby();
                // Runs only after the fetch completes, so the filter sees the fresh AllTourneys.
                SetDataToList();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTourneyLobby-LoadTourneyData " + ex.Message.ToString());
            }
            finally
            {
                // Cleared on success, failure or early return alike.
                vm.IsBusy = false;
                vm.IsRefreshing = false;
            }
        }

        /// <summary>
        /// Puts the tab's filtered tournaments in the visible list; with none, the no-data image
        /// shows instead.
        /// </summary>
        public void SetDataToList()
        {
            // The work is queued to the UI thread, so the list and image change after this method
            // returns. Exceptions inside the lambda are caught by its own try, not by any
            // caller's.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // "AT" keeps all. "TX" keeps every table whose GameType is not "Omaha". Any
                    // other tab value keeps only "Omaha". Example: a table with GameType "Texas"
                    // shows under AT and TX but not OM. TournamentFilters.Matches then applies the
                    // panel's choices.
                    var list = vm.AllTourneys.Where(m => (GameType == "AT" || (GameType == "TX" ? m.GameType != "Omaha" : m.GameType == "Omaha")) && TournamentFilters.Matches(m)).ToList();
                    vm.Items = new ObservableCollection<MTTTables.MTTGameTable>(list);
                    TourneyList2.FlowItemsSource = vm.Items;
                    // The no-data image tracks the filtered count, not AllTourneys. Tournaments
                    // that exist but are all filtered out still show it.
                    ImgNoDataFound.IsVisible = list.Count == 0;
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error NewTourneyLobby-SetDataToList " + ex.Message.ToString());
                }
            });
        }
        #endregion

        #region Tabs
        /// <summary>
        /// Shows the chosen tab's "over" image and the others' plain ones, then refilters.
        /// </summary>
        void SetTab(string TabType)
        {
            try
            {
                // Stored before refiltering, because SetDataToList reads GameType.
                GameType = TabType;
                // Each tab has a plain and an "over" image with opposite opacities. For "TX", for
                // example, only BtnTexas_Over and the plain All and Omaha images are visible.
                BtnAllGames.Opacity = TabType == "AT" ? 0 : 1;
                BtnAllGames_Over.Opacity = TabType == "AT" ? 1 : 0;
                BtnTexas.Opacity = TabType == "TX" ? 0 : 1;
                BtnTexas_Over.Opacity = TabType == "TX" ? 1 : 0;
                BtnOmaha.Opacity = TabType == "OM" ? 0 : 1;
                BtnOmaha_Over.Opacity = TabType == "OM" ? 1 : 0;
                SetDataToList();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTourneyLobby-SetTab " + ex.Message.ToString());
            }
        }

        private void OnAllTab_Tapped(object sender, EventArgs e)
        {
            SetTab("AT");
        }

        private void OnBtnTexasTab_Tapped(object sender, EventArgs e)
        {
            SetTab("TX");
        }

        private void OnBtnOmahaTab_Tapped(object sender, EventArgs e)
        {
            SetTab("OM");
        }
        #endregion

        #region Filter and menu
        private void OnBtnTourneyFilter_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The same button toggles the panel. Closing goes through CloseFilter so the
                // choices are applied.
                if (TourneyFilterOption.IsVisible)
                {
                    CloseFilter();
                }
                else
                {
                    BtnFilter.Source = "GameLobbyBtnFilterOn";
                    TourneyFilterOption.IsVisible = true;
                    FrameTourn.IsVisible = true;
                    // Opening the filter hides both menus, so only one overlay uses FrameTourn at
                    // a time.
                    MenuOption.IsVisible = false;
                    IPhoneMenuOption.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTourneyLobby-OnBtnTourneyFilter_Tapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Closes the filter panel, applies its choices and shows the list again.
        /// </summary>
        void CloseFilter()
        {
            BtnFilter.Source = "GameLobbyBtnFilterOff";
            TourneyFilterOption.IsVisible = false;
            FrameTourn.IsVisible = false;
            // Applied before SetDataToList, so Matches sees the new choices.
            TournamentFilters.ApplyFilters();
            SetDataToList();
        }

        void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                // A background tap closes whichever overlay is open. Closing the filter this way
                // also applies it.
                if (MenuOption.IsVisible || IPhoneMenuOption.IsVisible)
                {
                    MenuOption.IsVisible = false;
                    IPhoneMenuOption.IsVisible = false;
                    FrameTourn.IsVisible = false;
                }
                if (TourneyFilterOption.IsVisible)
                {
                    CloseFilter();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTourneyLobby-OnImageBGTap " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// The filter panel's Clear: the panel closes and the list reloads with the cleared filters.
        /// </summary>
        public void ItemClicked_Reset(object sender, EventArgs e)
        {
            try
            {
                BtnFilter.Source = "GameLobbyBtnFilterOff";
                TourneyFilterOption.IsVisible = false;
                FrameTourn.IsVisible = false;
                // LoadTourneyData is async void, so the toast below shows before the new data
                // arrives.
                LoadTourneyData();
                CustomToast.ShortMessage("Tournament lobby settings set successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTourneyLobby-ItemClicked_Reset " + ex.Message.ToString());
            }
        }

        private void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                // Play-money users get IPhoneMenuOption and everyone else MenuOption. The backdrop
                // follows either.
                if (ModCommon.IsPlayMoneyUser)
                    IPhoneMenuOption.IsVisible = IsClick;
                else
                    MenuOption.IsVisible = IsClick;
                FrameTourn.IsVisible = IsClick;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTourneyLobby-MenuOption_OnMenuClicked " + ex.Message.ToString());
            }
        }
        #endregion

        #region List
        /// <summary>
        /// A rotate gesture switches between the list and the two-column grid.
        /// </summary>
        private void Cell_Rotated(object sender, RotateEventArgs e)
        {
            try
            {
                // Ignored while the filter panel is open.
                if (!TourneyFilterOption.IsVisible)
                {
                    bool listWasVisible = TourneyList1.IsVisible;
                    TourneyList1.IsVisible = !listWasVisible;
                    TourneyList2.IsVisible = listWasVisible;
                    // Reassigns the items so the now-visible view shows the current filter.
                    SetDataToList();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTourneyLobby-Cell_Rotated " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// A tournament tapped in the list or the grid opens its details, once.
        /// </summary>
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (IsClicked || e.Item == null)
                    return;
                IsClicked = true;
                MTTTables.MTTGameTable item = (MTTTables.MTTGameTable)e.Item;
                // Skips pushing when a details page is already on top of the modal stack, so
                // repeated taps cannot stack two.
                if (Navigation.ModalStack.Count == 0 || !(Navigation.ModalStack.Last() is TournamentGameDetails))
                {
                    await Navigation.PushModalAsync(new TournamentGameDetails(item.TourID, false, item.Password));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error NewTourneyLobby-Handle_ItemTapped " + ex.Message.ToString());
            }
            finally
            {
                IsClicked = false;
                // Clearing the selection lets the same row be tapped again. This applies only when
                // the sender is a ListView.
                if (sender is ListView listView)
                    listView.SelectedItem = null;
            }
        }
        #endregion

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            if (disposing)
            {
                vm.OnRefreshTap -= LoadTourneyData;
            }
            disposed = true;
        }
        #endregion
    }
}
