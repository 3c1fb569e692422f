/*
 * Shows the lobby's list of the user's tables, with an "Active" tab bound to vm.Items and a
 * "Watcher" tab bound to vm.WatcherItems, and keeps the shared active-table count up to date. The
 * constructor subscribes to app-wide MessagingCenter messages that refresh the list or count,
 * toggle the menu, or add and remove tournament watcher tables. BindDataToListView reloads the
 * view model and then SetTab rebinds whichever tab is remembered in ActiveTab. Tapping a row opens
 * that table through ModCommon's multi-table control, and the close box sends a
 * "CloseTableFromActiveList" message carrying the table's ID.
 */
using System;
using Rg.Plugins.Popup.Extensions;
using TelviVia.LanguageHelpers;
using TelviVia.Models;
using TelviVia.ViewModels.Lobby;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.UtilityClasses;
using static TelviVia.ViewModels.Lobby.GameLobbyViewModel;

namespace TelviVia.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveTablePage : ContentPage, IDisposable
    {
        /// <summary>
        /// Built by OnCloseTable: a plain table uses its tableid alone, and a tournament table uses
        /// "Tournamentid-tableid". For example, tournament 12, table 3 gives "12-3".
        /// </summary>
        string TableID = null;
        /// <summary>
        /// The last tapped row, kept here so that OnTableTap's main-thread callback can read it
        /// after Handle_ItemTapped returns.
        /// </summary>
        dynamic TableData = null;
        bool disposed = false;
        /// <summary>
        /// Blocks a second tap from opening a table while one open is still in progress. It is
        /// cleared when OnTableTap finishes or fails, and on OnAppearing.
        /// </summary>
        bool IsTapped = false;
        readonly GameLobbyViewModel vm = new GameLobbyViewModel();
        /// <summary>
        /// The tab to restore after each reload, so a refresh does not switch the user away from
        /// the Watcher tab.
        /// </summary>
        string ActiveTab = "Active";
        System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        public ActiveTablePage()
        {
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against this view model as soon as they are created.
            BindingContext = vm;
            InitializeComponent();
            // The view model raises this event to ask the page to reload the whole list.
            vm.UpdateActiveTableLobby += () =>
            {
                BindDataToListView();
            };
            // Each subscription is registered against the current App instance, so the matching
            // Send calls must use that same sender type and message name.
            MessagingCenter.Subscribe<App>((App)Application.Current, "SetMenuOptionTabActive", (sender) =>
            {
                Menuoption();
            });
            MessagingCenter.Subscribe<App>((App)Application.Current, "ActiveTableList", (sender) =>
            {
                GetActiveTablesCount();
            });
            MessagingCenter.Subscribe<App>((App)Application.Current, "LoadValuesAfterLogin", (sender) =>
            {
                GetActiveTablesCount();
            });
            MessagingCenter.Subscribe<App, TournamentInfo>((App)Application.Current, "AddTourneyWatcherTables", (sender, ObjData) =>
            {
                vm.AddWatcherTourney(ObjData);
            });
            MessagingCenter.Subscribe<App, string>((App)Application.Current, "RemoveTourneyWatcherTables", (sender, TableId) =>
            {
                vm.CloseWatcherFromTable(TableId);
            });
            MessagingCenter.Subscribe<App>((App)Application.Current, "ActiveTableListAndCount", (sender) =>
            {
                // The handler may run off the UI thread, so it is posted to the main thread before
                // it touches the page.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        UpdateActivePlayerList();
                    }
                    catch (Exception ex)
                    {
                    }
                });
            });
        }
        public async void UpdateActivePlayerList()
        {
            try
            {
                // Waits four seconds, then refreshes both the count and the list.
                await Task.Delay(4000);
                GetActiveTablesCount();
                BindDataToListView();

            }
            catch (Exception ex)
            {

            }
        }
        public async void GetActiveTablesCount()
        {
            // The view model fetches the count first. The value is then copied into the app-wide
            // user view model on the main thread, so that anything bound to it is updated from the
            // UI thread.
            await vm.GetActiveTablesCount();
            Device.BeginInvokeOnMainThread(() =>
            {
                App.objMainUserViewModel.ActiveTableCount = vm.ActiveTableCount;
            });
        }
        /// <summary>
        /// Toggles the menu. Play-money users get IPhoneMenuOption and everyone else gets
        /// MenuOption. FrameTourn always takes the same visibility as whichever menu is in use.
        /// </summary>
        public void Menuoption()
        {
            try
            {
                if (TelviVia.UtilityClasses.ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible == true)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible == true)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {

                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;

                    }
                }

            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// A tap on the background can only hide an open menu. Unlike Menuoption, it never shows
        /// one.
        /// </summary>
        void OnImageBGTap(System.Object sender, System.EventArgs args)
        {
            try
            {
                if (TelviVia.UtilityClasses.ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible == true)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible == true)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnImageBGTap " + ex.Message.ToString());
            }
        }
        public async void OnCloseTable(object sender, EventArgs args)
        {
            try
            {
                // The list stays disabled while the close request is built, so a second tap cannot
                // act on the list in the meantime.
                ActiveTableList.IsEnabled = false;
                vm.IsBusy = true;
                // The close box's BindingContext is the row's model. If the sender is not a
                // BoxView, the cast throws and the catch below logs it.
                var selectedItem = (ActiveTableTabModel)((BoxView)sender).BindingContext;
                if (selectedItem.IsTable)
                {
                    TableID = selectedItem.tableid.ToString();
                }
                else
                {
                    TableID = selectedItem.Tournamentid.ToString() + "-" + selectedItem.tableid.ToString();
                }

                // The close request is sent first, and only then is the row dropped from the view
                // model's watcher list.
                MessagingCenter.Send((App)Application.Current, "CloseTableFromActiveList", TableID);
                ActiveTableList.IsEnabled = true;
                vm.RemoveWatcherTourney(selectedItem);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-OnCloseTable " + ex.Message.ToString());
            }
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Clears any tap guard left set, so rows can be tapped again when the page
                // returns.
                IsTapped = false;
                BindDataToListView();
                GetActiveTablesCount();
                // Passing false hides the menu and FrameTourn, so the page always appears with the
                // menu closed.
                MenuOption_OnMenuClicked(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-OnAppearing " + ex.Message.ToString());
            }
        }
        public async void BindDataToListView()
        {
            try
            {
                // The list is disabled and the busy flag is set while the view model fetches. Both
                // are restored on success and in the catch.
                vm.IsBusy = true;
                ActiveTableList.IsEnabled = false;
                await vm.GetActiveTables();
                // Setting the source to null first means SetTab's assignment is always a new
                // value, even when the view model returns the same collection object.
                ActiveTableList.FlowItemsSource = null;

                SetTab(ActiveTab);
                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error ActiveTab-BindDataToListView " + ex.Message.ToString());
            }
        }
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tap with no item does nothing.
                if (e.Item == null)
                {
                    return;
                }
                // TableData is stored before the guard check, so a tap during an open replaces the
                // stored row without starting a second open.
                TableData = e.Item;
                if (!IsTapped)
                {
                    IsTapped = true;

                    // The loading indicator is awaited before OnTableTap runs.
                    await ModCommon.ShowGamePageLoading();

                    OnTableTap();

                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error ActiveTables-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        public async Task OnTableTap()
        {
            // The work is only posted to the main thread, so the returned Task completes before
            // the table is actually opened.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    TelviVia.UtilityClasses.ModCommon.ImplemultiTable.NotifyMultiGameTableControl(TableData);

                    // The game table is shown only if one is not already open. Otherwise the
                    // notify call above is left to handle the new table.
                    if (!TelviVia.UtilityClasses.ModCommon.IsGameTableOpen)
                    {
                        MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", true);
                    }
                    // The popup is closed and the tap guard released only after the table has been
                    // handed over.
                    ModCommon.ClosePopupPage();
                    IsTapped = false;
                }
                catch (Exception ex)
                {
                    IsTapped = false;

                    ModCommon.TraceLog("Error ActiveTables-OpenTableFromActive [INNER] " + ex.Message.ToString() + ex.StackTrace.ToString());
                }
            });
        }
        void Active_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Active");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTables-Active_Clicked " + ex.Message.ToString());
            }
        }

        void Watcher_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Watcher");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTables-Watcher_Clicked " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Binds the list to the chosen collection, highlights that tab's background image and
        /// shows the empty label when the collection has no items. A header other than "Active" or
        /// "Watcher" changes nothing. When the collection is null, the list is bound to null and
        /// the label keeps its previous visibility.
        /// </summary>
        void SetTab(string Header)
        {
            try
            {
                if (Header == "Active")
                {
                    ImgActiveTabBG.Opacity = 1;
                    ImgWatcherTabBG.Opacity = 0;
                    ActiveTab = "Active";
                    ActiveTableList.FlowItemsSource = vm.Items;
                    if (vm.Items != null)
                    {
                        if (vm.Items.Count > 0)
                        {
                            lblActiveTable.IsVisible = false;
                        }
                        else
                        {
                            lblActiveTable.IsVisible = true;
                        }
                    }
                }
                else if (Header == "Watcher")
                {
                    ImgWatcherTabBG.Opacity = 1;
                    ImgActiveTabBG.Opacity = 0;
                    ActiveTab = "Watcher";
                    ActiveTableList.FlowItemsSource = vm.WatcherItems;
                    if (vm.WatcherItems != null)
                    {
                        if (vm.WatcherItems.Count > 0)
                        {
                            lblActiveTable.IsVisible = false;
                        }
                        else
                        {
                            lblActiveTable.IsVisible = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTab-SetTab " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sets the menu state directly rather than toggling it: true shows the menu and
        /// FrameTourn, false hides both. The menu used depends on IsPlayMoneyUser, as in
        /// Menuoption.
        /// </summary>
        void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (TelviVia.UtilityClasses.ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick)
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (IsClick)
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }

            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error ActiveTab-MenuOption_OnMenuClicked " + ex.Message.ToString());
            }
        }




        /// <summary>
        /// The finalizer runs the same path as an explicit Dispose.
        /// </summary>
        ~ActiveTablePage()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes every call after the first do nothing.
            if (disposed)
                return;

            // The handle is released only on the disposing path, not when called with false.
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }

    }
}
