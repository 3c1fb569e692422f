/*
 * Runs the game lobby page's tab bar, table lists, filter panel and menus as one part of a partial
 * page class. Tab taps go through SetGameType, which marks one tab as selected, writes a game-type
 * code into the shared LobbyFilters state, calls the matching LobbyFilters setup method and then
 * reloads tables through LoadLobbydata. LoadLobbydata stores the fetched result in ObjLobbyTables,
 * and SetDataToList binds it to whichever of the two list controls is visible. Pinch and rotate
 * gestures swap the visible list, and sort taps reorder the same table collection. Several
 * handlers share the visibility flags on vm for the filter panel, the background frame and the two
 * menus, so opening one overlay usually hides the others.
 */
using DLToolkit.Forms.Controls;
using MR.Gestures;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.Lobby;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// Maps a tab key to the tab's state. A matched tab that is not yet selected gets its flag
        /// set and its "On" image, every other tab is turned off, and LobbyFilters is updated. A
        /// key that is already selected, or one that matches no case, changes nothing here but
        /// still reaches the reload below. For example, tapping Texas twice runs the Texas block
        /// once and reloads twice.
        /// </summary>
        public void SetGameType(string FilterType)
        {
            try
            {
                switch (FilterType)
                {
                    case "ALL":
                        // The guard keeps repeated taps on the active tab from running the
                        // LobbyFilters setup again.
                        if (!vm.BtnAllSelected)
                        {
                            vm.BtnAllSelected = true;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;
                            // Image sources are resource names. The selected tab gets its "On"
                            // name and each of the other seven gets its "Off" name, so only this
                            // tab shows as on after the block.
                            vm.ImageAllSource = "GameLobbyBtnAllOn";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            // Each tab writes its own code into LobbyFilters.GameType and then
                            // calls the setter paired with it. Here that is the code "AT" with
                            // SetGameType.
                            LobbyFilters.GameType = "AT";
                            LobbyFilters.SetGameType();
                        }
                        break;
                    case "TEXAS":
                        if (!vm.BtnTexasSelected)
                        {
                            vm.BtnTexasSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;
                            vm.ImageTexasSource = "GameLobbyBtnTexasOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            LobbyFilters.GameType = "TX";
                            LobbyFilters.SetTexasTab();
                        }
                        break;
                    case "PLO":
                        if (!vm.BtnPLOSelected)
                        {
                            vm.BtnPLOSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;
                            vm.ImagePLOSource = "GameLobbyBtnPLOOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            LobbyFilters.GameType = "OH";
                            LobbyFilters.SetOmahaTab();
                        }
                        break;
                    case "HILO":
                        if (!vm.BtnHiLoSelected)
                        {
                            vm.BtnHiLoSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;
                            vm.ImageHILOSource = "GameLobbyBtnHILOOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            LobbyFilters.GameType = "HILO";
                            LobbyFilters.SetOmahaHILOTab();
                        }
                        break;
                    case "5CARD":
                        if (!vm.Btn5CardsSelected)
                        {
                            vm.Btn5CardsSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            LobbyFilters.GameType = "5CARD";
                            LobbyFilters.SetOmaha5CardTab();
                        }
                        break;

                    case "6CARD":
                        if (!vm.Btn6CardsSelected)
                        {
                            vm.Btn6CardsSelected = true;
                            vm.Btn7CardsSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOn";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                            LobbyFilters.GameType = "6CARD";
                            LobbyFilters.SetOmaha6CardTab();
                        }
                        break;

                    case "7CARD":
                        if (!vm.Btn7CardsSelected)
                        {
                            vm.Btn7CardsSelected = true;
                            vm.Btn6CardsSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOn";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                            LobbyFilters.GameType = "7CARD";
                            LobbyFilters.SetOmaha7CardTab();
                        }
                        break;
                    // The filter case does not clear the game-tab flags, so the current tab stays
                    // selected under the panel. It only turns the filter button on, shows the
                    // filter panel with the background frame and hides both menus. OnImageBGTap or
                    // ItemClicked_Reset closes it again.
                    case "FILTER":
                        if (!vm.BtnFilterSelected)
                        {
                            vm.BtnFilterSelected = true;
                            vm.ImageFilterSource = "GameLobbyBtnFilterOn";
                            vm.IsFilterVisible = true;
                            vm.IsBGFrameVisible = true;
                            vm.IsMenuVisible = false;
                            vm.IsIPhoneMenuVisible = false;
                        }
                        break;
                }
                // Only opening the filter panel skips the reload. Every other key triggers
                // LoadLobbydata, including an unmatched one.
                if (FilterType != "FILTER")
                {
                    LoadLobbydata();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with ModCommon.TraceLog and not rethrown, so a failure in
                // a tap handler does not leave this method.
                ModCommon.TraceLog(string.Format("Hand Replayer SetHandFilterType() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Each tap handler forwards a fixed key to SetGameType. The string must match a switch
        /// case exactly, because the comparison is case-sensitive.
        /// </summary>
        private void OnTabAll_Tapped(object sender, EventArgs e)
        {
            SetGameType("ALL");
        }

        private void OnTabTexas_Tapped(object sender, EventArgs e)
        {
            SetGameType("TEXAS");
        }

        private void OnTabPLO_Tapped(object sender, EventArgs e)
        {
            SetGameType("PLO");
        }

        private void OnTabHILO_Tapped(object sender, EventArgs e)
        {
            SetGameType("HILO");
        }

        private void OnTab5Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("5CARD");
        }

        private void OnTab6Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("6CARD");
        }

        private void OnTab7Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("7CARD");
        }

        private void OnTabFilter_Tapped(object sender, EventArgs e)
        {
            SetGameType("FILTER");
        }

        /// <summary>
        /// As async void, this method returns to its caller at the first await, so SetGameType and
        /// the other callers continue before the tables arrive. The catch matters because an
        /// exception that escapes an async void method is raised on the synchronization context,
        /// not back at the caller.
        /// </summary>
        public async void LoadLobbydata()
        {
            try
            {
                // The no-data icon is hidden while loading, and SetDataToList decides whether to
                // show it again.
                vm.IsShowNoDataFoundIcon = false;
                // IsBusy covers only the span of the fetch and the binding.
                vm.IsBusy = true;
                // The result replaces ObjLobbyTables, which the sort handlers and
                // ChangeGameTableStyle, through SetDataToList, also read.
                ObjLobbyTables = await vm.GetLobbyTables();
                SetDataToList();
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                // On failure the busy indicator is cleared, ObjLobbyTables keeps its previous
                // value and the lists are not rebound.
                vm.IsBusy = false;
                ModCommon.TraceLog("Error Lobby-LoadLobbydata " + ex.Message.ToString());
            }
        }

        public void OnBuyInAscDescTap(object sender, EventArgs e)
        {
            try
            {
                if (!isBuyInAscDscClicked)
                {
                    isBuyInAscDscClicked = true;
                    // ItemsSource is cleared before the new sorted copy is assigned, so the list
                    // is bound to a fresh collection object.
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
                else
                {
                    isBuyInAscDscClicked = false;
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Uses the same toggle as the buy-in sort but with BigBlind and its own flag, so each
        /// column tracks its direction separately. For example, after one buy-in tap (ascending),
        /// the first blind tap is also ascending.
        /// </summary>
        public void OnBlindAscDescTap(object sender, EventArgs e)
        {
            try
            {
                if (!isBlindsAscDscClicked)
                {
                    isBlindsAscDscClicked = true;
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.BigBlind)).ToList();
                }
                else
                {
                    isBlindsAscDscClicked = false;
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.BigBlind)).ToList();
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Binds RingGameTables to the list currently shown and clears the other, so only one
        /// control holds items. The choice rests only on GameTableList.IsVisible, and when it is
        /// hidden GameTableList2 receives the items.
        /// </summary>
        public void SetDataToList()
        {
            try
            {
                // A null ObjLobbyTables or a null RingGameTables clears both lists and shows the
                // no-data icon.
                if (ObjLobbyTables != null)
                {
                    if (ObjLobbyTables.RingGameTables != null)
                    {
                        if (GameTableList.IsVisible)
                        {
                            GameTableList.ItemsSource = null;
                            GameTableList.ItemsSource = ObjLobbyTables.RingGameTables;
                            GameTableList2.FlowItemsSource = null;
                        }
                        else
                        {
                            GameTableList2.FlowItemsSource = null;
                            GameTableList2.FlowItemsSource = ObjLobbyTables.RingGameTables;
                            GameTableList.ItemsSource = null;
                        }
                        // The icon stays hidden for an empty but non-null collection. Only the
                        // null cases below show it.
                        vm.IsShowNoDataFoundIcon = false;
                    }
                    else
                    {
                        GameTableList.ItemsSource = null;
                        GameTableList2.FlowItemsSource = null;
                        vm.IsShowNoDataFoundIcon = true;
                    }
                }
                else
                {
                    GameTableList.ItemsSource = null;
                    GameTableList2.FlowItemsSource = null;
                    vm.IsShowNoDataFoundIcon = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-SetDataToList " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// A rotation on a cell switches the layout the same way a finished pinch does.
        /// </summary>
        private void Cell_Rotated(object sender, RotateEventArgs e)
        {
            ChangeGameTableStyle();
        }

        private void ChangeGameTable_PinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            // Pinch updates fire many times during one gesture. Acting only on Completed switches
            // the layout once per gesture.
            if (e.Status == GestureStatus.Completed)
            {
                ChangeGameTableStyle();
            }
        }

        /// <summary>
        /// Flips between the row list, shown with its column header, and the GameTableList2 grid,
        /// then rebinds. Nothing happens while the filter panel is open. If neither list is
        /// visible, no flip occurs, but SetDataToList still binds to GameTableList2.
        /// </summary>
        public void ChangeGameTableStyle()
        {
            try
            {
                if (!vm.IsFilterVisible)
                {
                    if (GameTableList.IsVisible)
                    {
                        GameTableList.IsVisible = false;
                        GameTableList2.IsVisible = true;
                        TableColumnHeader.IsVisible = false;
                    }
                    else if (GameTableList2.IsVisible)
                    {
                        GameTableList2.IsVisible = false;
                        GameTableList.IsVisible = true;
                        TableColumnHeader.IsVisible = true;
                    }

                    // Rebinding must come after the visibility change, because SetDataToList picks
                    // its target from GameTableList.IsVisible.
                    SetDataToList();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChangeGameTableStyle " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// A tap on the background frame closes the open menu. It uses IsIPhoneMenuVisible for
        /// play-money users and IsMenuVisible for others, the same split MenuOption_OnMenuClicked
        /// uses. It then closes the filter panel if that is open.
        /// </summary>
        void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (vm.IsIPhoneMenuVisible)
                    {
                        vm.IsIPhoneMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
                else
                {
                    if (vm.IsMenuVisible)
                    {
                        vm.IsMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }

                // Closing the filter here resets the filter button to off. This path calls
                // LobbyFilters.ApplyFilters before starting the reload, and ItemClicked_Reset does
                // not.
                if (vm.IsFilterVisible)
                {
                    vm.BtnFilterSelected = false;
                    vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                    vm.IsFilterVisible = false;
                    vm.IsBGFrameVisible = false;
                    LobbyFilters.ApplyFilters();
                    LoadLobbydata();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnImageBGTap " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Toggles the filter panel. When it is open, this closes it, reloads without calling
        /// ApplyFilters and shows a toast. When it is closed, this opens it and hides both menus,
        /// like the FILTER case of SetGameType but without setting BtnFilterSelected or the "On"
        /// image.
        /// </summary>
        public void ItemClicked_Reset(object sender, EventArgs e)
        {
            try
            {
                if (vm.IsFilterVisible)
                {
                    vm.BtnFilterSelected = false;
                    vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                    vm.IsFilterVisible = false;
                    vm.IsBGFrameVisible = false;
                    LoadLobbydata();
                    CustomToast.ShortMessage("Game lobby settings set successfully!!!");
                }
                else
                {
                    vm.IsFilterVisible = true;
                    vm.IsBGFrameVisible = true;
                    vm.IsMenuVisible = false;
                    vm.IsIPhoneMenuVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ItemClicked_Reset" + ex.Message.ToString());
            }
        }

        public void OnMainLobbyItemClicked(string SomeData)
        {

        }

        /// <summary>
        /// Opens a table chosen from the active tables. TableInfo is passed as dynamic, so the
        /// NotifyMultiGameTableControl overload is resolved at runtime from the object's actual
        /// type.
        /// </summary>
        public void OpenTableFromActive(object TableInfo)
        {
            try
            {
                // The work is posted to the main thread. The outer try covers only the posting, so
                // errors raised when the lambda later runs are handled by the inner try.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        dynamic d = TableInfo;
                        ModCommon.ImplemultiTable.NotifyMultiGameTableControl(d);

                        // The table page is requested only when no game table is open. On iOS, a
                        // single top modal is popped first when the modal stack is not empty.
                        if (!ModCommon.IsGameTableOpen)
                        {
                            if (Device.RuntimePlatform == "iOS")
                            {
                                if ((Navigation.ModalStack.Count) > 0)
                                {
                                    await Navigation.PopModalAsync();
                                }
                            }
                            MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", true);
                        }
                        // "RemoveGameLoadingPage" is sent on both the success path and the error
                        // path, so the loading page is removed either way.
                        MessagingCenter.Send<App>((App)Application.Current, "RemoveGameLoadingPage");
                    }
                    catch (Exception ex)
                    {
                        MessagingCenter.Send<App>((App)Application.Current, "RemoveGameLoadingPage");
                        ModCommon.TraceLog("Error Lobby-OpenTableFromActive [INNER] " + ex.Message.ToString() + ex.StackTrace.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-OpenTableFromActive " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Shows or hides a menu and the background frame together, depending on IsClick.
        /// Play-money users get the iPhone menu flag and others the regular menu flag, which is the
        /// same split OnImageBGTap checks when closing.
        /// </summary>
        private void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick)
                    {
                        vm.IsIPhoneMenuVisible = true;
                        vm.IsBGFrameVisible = true;
                    }
                    else
                    {
                        vm.IsIPhoneMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
                else
                {
                    if (IsClick)
                    {
                        vm.IsMenuVisible = true;
                        vm.IsBGFrameVisible = true;
                    }
                    else
                    {
                        vm.IsMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobby-MenuOption_OnMenuClicked " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pushes the profile page modally unless a ProfilePage is already on top of the modal
        /// stack, which prevents a second copy on a repeated tap. isBackBtnVisible on the shared
        /// user view model is set before the push, and the push is not awaited.
        /// </summary>
        private void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (!((Navigation.ModalStack.Count) > 0 && Navigation.ModalStack.Last().GetType() == typeof(Profile.ProfilePage)))
                    {
                        App.objMainUserViewModel.isBackBtnVisible = true;
                        Navigation.PushModalAsync(new Profile.ProfilePage());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobby-OnNickname_Tapped " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Runs when the page is collected without an earlier call to Dispose, and goes through the
        /// public Dispose.
        /// </summary>
        ~NewGameLobby()
        {
            Dispose();
        }

        /// <summary>
        /// Disposes and then suppresses finalization, so the finalizer does not run again after an
        /// explicit call.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeat calls do nothing, so handle.Dispose runs at most once
            // through this method.
            if (disposed)
            {
                return;
            }
            // handle is disposed only on the disposing path, and disposed is set after it on every
            // path that gets past the guard.
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
    }
}
