/*
 * Menu and table actions for the poker table page: turning on location tracking and streaming each
 * position to the game server, marking board cards at showdown, and handling the player menu,
 * sponsor logo, chat and exit controls. Location flows from the permission check through
 * StartListening into Current_PositionChanged, which sends each fix through the view model's
 * socket command. Most menu actions open a popup only when its IsPageOpen flag is false and set
 * that flag before pushing, so repeated taps cannot stack copies. Several actions also hide the
 * slide menu through ShowMenuControl, and server-bound actions are tab-separated text lines sent
 * through objAsyncSocketClient.SendCommand.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.Cashier;
using TelviVia.Views.CommanPages;

namespace TelviVia.Views.GameTables
{
    /// <summary>
    /// <para>
    ///   The main view that represents a single poker table.
    /// </para>
    /// </summary>
    public partial class GameTable : global::Xamarin.Forms.ContentPage, global::System.IDisposable
    {
        /// <summary>
        /// <para>
        ///   Enables GPS and listens for location updates if permission is granted.
        /// </para>
        /// </summary>
        public async global::System.Threading.Tasks.Task<bool> SetGPSOn()
        {
            try
            {
                // The current status is read once up front; the Android and iOS branches below
                // only ask the user again when it is not already Granted.
                var PermissionStatus = await global::Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(global::Plugin.Permissions.Abstractions.Permission.Location);
                // Android and iOS differ: on Android the GPS service is enabled and listening
                // starts only after permission is granted, while on iOS listening is attempted
                // even when the request is refused. Other platforms skip both branches and just
                // report the listener state at the end.
                if (global::Xamarin.Forms.Device.RuntimePlatform == "Android")
                {
                    if (PermissionStatus != global::Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        // RequestPermissionsAsync returns a map from permission to status, so the
                        // Location entry is read from it to replace the earlier status.
                        PermissionStatus = (await global::Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(global::Plugin.Permissions.Abstractions.Permission.Location))[global::Plugin.Permissions.Abstractions.Permission.Location];
                    }
                    if (PermissionStatus == global::Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        // The platform-specific IGPSPermission service is resolved as a shared
                        // global instance; if no implementation is registered the result is null
                        // and listening is not started on Android.
                        var gpsPermission = global::Xamarin.Forms.DependencyService.Get<global::TelviVia.Models.IGPSPermission>(global::Xamarin.Forms.DependencyFetchTarget.GlobalInstance);
                        if (gpsPermission != null)
                        {
                            gpsPermission.EnableGPS();
                            await StartListening();
                        }
                    }
                    // Android returns the geolocator's own listening flag rather than the
                    // permission result, so a granted permission whose StartListening failed still
                    // reports false.
                    return global::Plugin.Geolocator.CrossGeolocator.Current.IsListening;
                }
                if (global::Xamarin.Forms.Device.RuntimePlatform == "iOS")
                {
                    if (PermissionStatus != global::Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        // The rationale result is awaited but not used; the permission request on
                        // the next line runs either way.
                        await global::Plugin.Permissions.CrossPermissions.Current.ShouldShowRequestPermissionRationaleAsync(global::Plugin.Permissions.Abstractions.Permission.Location);
                        PermissionStatus = (await global::Plugin.Permissions.CrossPermissions.Current.RequestPermissionsAsync(global::Plugin.Permissions.Abstractions.Permission.Location))[global::Plugin.Permissions.Abstractions.Permission.Location];
                    }
                    if (PermissionStatus == global::Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        await StartListening();
                    }
                    else
                    {
                        // When iOS permission is not granted, GPS is still enabled through the
                        // platform service and listening is still attempted; the return value then
                        // depends only on whether the geolocator actually started.
                        var gpsPermission = global::Xamarin.Forms.DependencyService.Get<global::TelviVia.Models.IGPSPermission>(global::Xamarin.Forms.DependencyFetchTarget.GlobalInstance);
                        if (gpsPermission != null)
                        {
                            gpsPermission.EnableGPS();
                        }
                        await StartListening();
                    }
                }
            }
            catch (global::System.Exception ex)
            {
                global::TelviVia.UtilityClasses.ModCommon.TraceLog("Error SetGPSOn " + ex.Message + ex.StackTrace);
            }
            // Reached by iOS, by any other platform, and after a caught exception, so the caller
            // always gets the geolocator's live IsListening state rather than a success flag of
            // its own.
            return global::Plugin.Geolocator.CrossGeolocator.Current.IsListening;
        }

        /// <summary>
        /// <para>
        ///   Private method for starting location tracking.
        /// </para>
        /// </summary>
        private async global::System.Threading.Tasks.Task StartListening()
        {
            try
            {
                // Requests updates no more often than every 10 seconds and only after a move of at
                // least 2 units of distance, with heading included; the settings object below
                // tunes deferral and background delivery.
                await global::Plugin.Geolocator.CrossGeolocator.Current.StartListeningAsync(
                    global::System.TimeSpan.FromSeconds(10), 2,
                    true, new global::Plugin.Geolocator.Abstractions.ListenerSettings
                    {
                        ActivityType = global::Plugin.Geolocator.Abstractions.ActivityType.AutomotiveNavigation,
                        AllowBackgroundUpdates = true,
                        DeferLocationUpdates = true,
                        DeferralDistanceMeters = 1,
                        DeferralTime = global::System.TimeSpan.FromSeconds(1),
                        ListenForSignificantChanges = true,
                        PauseLocationUpdatesAutomatically = false
                    }
                );
                // The handler is attached only after StartListeningAsync completes; if that call
                // throws, the catch logs it and no position events reach Current_PositionChanged.
                global::Plugin.Geolocator.CrossGeolocator.Current.PositionChanged += Current_PositionChanged;
            }
            catch (global::System.Exception ex)
            {
                global::TelviVia.UtilityClasses.ModCommon.TraceLog("Error GameTableLayer -  StartListening " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// <para>
        ///   Handles position change event and sends GPS data via socket.
        /// </para>
        /// </summary>
        private void Current_PositionChanged(object sender, global::Plugin.Geolocator.Abstractions.PositionEventArgs e)
        {
            try
            {
                var position = e.Position;
                // A null SendCommand means the socket client has no command available, so the fix
                // is dropped rather than queued; nothing is retried on the next position.
                if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                {
                    // The message is tab-separated and newline-terminated, and the command keyword
                    // is spelled exactly as the server receiver expects it. The coordinates use
                    // the invariant number format, so the decimal separator is always a period.
                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(
                        global::System.FormattableString.Invariant($"GEOLOCAITON\t{position.Latitude}\t{position.Longitude}\n"));
                }
            }
            catch (global::System.Exception ex)
            {
                global::TelviVia.UtilityClasses.ModCommon.TraceLog("Error GameTableLayer -  Current_PositionChanged " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// <para>
        ///   Highlights table cards that are part of the winning hand.
        /// </para>
        /// </summary>
        public void SetWinningCards(string[] cmdArray)
        {
            try
            {
                // cmdArray[2] must hold at least five space-separated integers, one per winning
                // card. Trim removes outer spaces, but a double space inside gives an empty token,
                // and a missing or non-numeric token makes the conversion or indexing throw, which
                // the catch logs before any card is changed.
                var str = cmdArray[2].Trim().Split(' ');
                // Each integer is turned into a card image source by GetDeckCard so it can be
                // compared directly with the CardSource of the table cards below.
                var val1 = global::TelviVia.UtilityClasses.ModCommon.GetDeckCard(global::System.Convert.ToInt32(str[0]));
                var val2 = global::TelviVia.UtilityClasses.ModCommon.GetDeckCard(global::System.Convert.ToInt32(str[1]));
                var val3 = global::TelviVia.UtilityClasses.ModCommon.GetDeckCard(global::System.Convert.ToInt32(str[2]));
                var val4 = global::TelviVia.UtilityClasses.ModCommon.GetDeckCard(global::System.Convert.ToInt32(str[3]));
                var val5 = global::TelviVia.UtilityClasses.ModCommon.GetDeckCard(global::System.Convert.ToInt32(str[4]));

                // A hand run twice (the second board's river dealt) has winning cards for each
                // board, the first board's before the second's: each board is checked against its own.
                bool secondBoard = IsRITTable && TableRITCard5.CardSource != GameTableCard.BLANKIMAGE && !(FirstBoardChecked = !FirstBoardChecked);

                // Each board card whose source equals none of the five winning values gets the
                // HIGHLIGHTIMAGE value; cards in the winning hand are left as they are.
                if (!secondBoard && TableCard1.CardSource != val1 && TableCard1.CardSource != val2 && TableCard1.CardSource != val3 && TableCard1.CardSource != val4 && TableCard1.CardSource != val5)
                    TableCard1.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);

                if (!secondBoard && TableCard2.CardSource != val1 && TableCard2.CardSource != val2 && TableCard2.CardSource != val3 && TableCard2.CardSource != val4 && TableCard2.CardSource != val5)
                    TableCard2.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);

                if (!secondBoard && TableCard3.CardSource != val1 && TableCard3.CardSource != val2 && TableCard3.CardSource != val3 && TableCard3.CardSource != val4 && TableCard3.CardSource != val5)
                    TableCard3.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);

                if (!secondBoard && TableCard4.CardSource != val1 && TableCard4.CardSource != val2 && TableCard4.CardSource != val3 && TableCard4.CardSource != val4 && TableCard4.CardSource != val5)
                    TableCard4.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);

                if (!secondBoard && TableCard5.CardSource != val1 && TableCard5.CardSource != val2 && TableCard5.CardSource != val3 && TableCard5.CardSource != val4 && TableCard5.CardSource != val5)
                    TableCard5.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);

                // Trace for a run-twice table with the second river dealt: on the first call
                // FirstBoardChecked flips from false to true, so secondBoard is false and the main
                // board is marked; on the next call it flips back to false, secondBoard is true
                // and only the second board is marked. On other tables the short-circuit leaves
                // FirstBoardChecked untouched.
                if (secondBoard)
                {
                    if (TableRITCard1.CardSource != val1 && TableRITCard1.CardSource != val2 && TableRITCard1.CardSource != val3 && TableRITCard1.CardSource != val4 && TableRITCard1.CardSource != val5)
                        TableRITCard1.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);

                    if (TableRITCard2.CardSource != val1 && TableRITCard2.CardSource != val2 && TableRITCard2.CardSource != val3 && TableRITCard2.CardSource != val4 && TableRITCard2.CardSource != val5)
                        TableRITCard2.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);

                    if (TableRITCard3.CardSource != val1 && TableRITCard3.CardSource != val2 && TableRITCard3.CardSource != val3 && TableRITCard3.CardSource != val4 && TableRITCard3.CardSource != val5)
                        TableRITCard3.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);

                    if (TableRITCard4.CardSource != val1 && TableRITCard4.CardSource != val2 && TableRITCard4.CardSource != val3 && TableRITCard4.CardSource != val4 && TableRITCard4.CardSource != val5)
                        TableRITCard4.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);

                    if (TableRITCard5.CardSource != val1 && TableRITCard5.CardSource != val2 && TableRITCard5.CardSource != val3 && TableRITCard5.CardSource != val4 && TableRITCard5.CardSource != val5)
                        TableRITCard5.SetCardValue(GameCardValues.HIGHLIGHTIMAGE);
                }
            }
            catch (global::System.Exception ex)
            {
                global::TelviVia.UtilityClasses.ModCommon.TraceLog("Error GameTable - SetWinningCards " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// <para>
        ///   Opens the chat popup if the game table is open and chat page is not already active.
        /// </para>
        /// </summary>
        private async void OnChatPopupClick()
        {
            try
            {
                // The flag is set before the awaited push so a second tap during the popup
                // animation is ignored; the popup must clear IsPageOpen when it closes or chat
                // cannot open again.
                if (ModCommon.IsGameTableOpen && !ObjChatBox.IsPageOpen)
                {
                    ObjChatBox.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjChatBox, true);
                }
            }
            catch (global::System.Exception ex)
            {
                global::TelviVia.UtilityClasses.ModCommon.TraceLog("Error OnChatPopupClick " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// <para>
        ///   Handles player menu button clicks and opens relevant popups or triggers actions.
        /// </para>
        /// </summary>
        private async void PlayerMenuControl_OnClicked(string ActionType)
        {
            try
            {
                // ActionType strings come from the player menu control; a string matching no case
                // does nothing and leaves the menu as it was.
                switch (ActionType)
                {
                    case "SETTINGS":
                        // The pattern test passes only when IsPageOpen is exactly false, so a true
                        // value blocks the popup and the menu stays open.
                        if (ModCommon.IsGameTableOpen && !(ObjTableSettingPopup.IsPageOpen is not false))
                        {
                            ObjTableSettingPopup.IsPageOpen = true;
                            PopupNavigation.Instance.PushAsync(ObjTableSettingPopup, true);
                            ShowMenuControl(false);
                        }
                        break;
                    case "CREDIT":
                        // The menu is hidden before any checks, so it closes even when the player
                        // is not seated and only a toast follows.
                        ShowMenuControl(false);
                        if (!IsTourney)
                        {
                            if (objGameTablesViewModel.MySeatNo > 0)
                            {
                                CreditPopupManually = true;
                                ObjCreditData.Min_Limit = Convert.ToDouble(objTable.Min_Limit);
                                ObjCreditData.Max_Limit = Convert.ToDouble(objTable.Max_Limit);
                                // MoneyType "R" selects the real-money chip balance; any other
                                // value uses the play-chip balance as the available credit.
                                ObjCreditData.Credit = objGameTablesViewModel.MoneyType == "R" ? App.objMainUserViewModel.PlayerChip : App.objMainUserViewModel.PlayerPlayChip;
                                ObjCreditData.IsManually = CreditPopupManually;
                                // TableCredit is the stack currently in front of the seat, read
                                // from that seat's player component, so the popup can show it next
                                // to the table's minimum and maximum buy-in.
                                ObjCreditData.TableCredit = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerCredit;
                                ObjCreditData.SeatNo = objGameTablesViewModel.MySeatNo;
                                ObjCreditData.BigBlind = objGameTablesViewModel.BigBlind;
                                OpenCreditPopup(ObjCreditData, false, 30);
                            }
                            else
                            {
                                CustomToast.ShortMessage("Sit at table first");
                            }
                        }
                        else
                        {
                            if (objGameTablesViewModel.MySeatNo > 0)
                            {
                                var cmdInfo = "";
                                // Tournament tables send a rebuy request instead of opening the
                                // credit popup; the last field is 2 when the slide-up control
                                // reports a second rebuy and 1 otherwise.
                                if (slideUp.IsRebuy2)
                                {
                                    cmdInfo += $"REBUY\tY\t2\n";
                                }
                                else
                                {
                                    cmdInfo += $"REBUY\tY\t1\n";
                                }
                                // Both branches above append a command, so cmdInfo is never empty
                                // here; the socket command must exist or nothing is sent and the
                                // threshold stays active.
                                if (cmdInfo != "")
                                {
                                    if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                                    {
                                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(cmdInfo);
                                        // After the rebuy is sent, the menu control's threshold
                                        // state is turned off.
                                        PlayerMenuControl.IsActiveThreshold(false);
                                    }
                                }
                            }
                        }
                        break;
                    case "HANDHISTORY":
                        // Hand history is offered only on real-money tables ("R") and only while
                        // the table is open; play-money tables fall through without hiding the
                        // menu.
                        if (ModCommon.IsGameTableOpen && objGameTablesViewModel.MoneyType == "R" && !ObjPlayerHandHistory.IsPageOpen)
                        {
                            ObjPlayerHandHistory.IsPageOpen = true;
                            ObjPlayerHandHistory.IsTourney = IsTourney;
                            ObjPlayerHandHistory.HandGameId = objGameTablesViewModel.GameID;
                            // Cash tables pass "0" as the tournament id so the history popup
                            // always receives a value.
                            ObjPlayerHandHistory.TourneyId = IsTourney ? objGameTablesViewModel.TourneyID : "0";
                            // Hands are sorted by HandNumber from newest to oldest and cut to the
                            // latest 20; with fewer recorded hands, all of them are shown.
                            ObservableCollection<object> ListItems = new(
                                tablePlayerHandList
                                .OrderByDescending(x => x.HandNumber)
                                .Take(20)
                                .ToList());
                            ObjPlayerHandHistory.objHandHistoryList = ListItems;
                            ObjPlayerHandHistory.Blinds = objGameTablesViewModel.Blinds;
                            await PopupNavigation.Instance.PushAsync(ObjPlayerHandHistory, true);
                            ShowMenuControl(false);
                        }
                        break;
                    case "SITOUT":
                        ShowMenuControl(false);
                        if (objGameTablesViewModel.MySeatNo > 0)
                        {
                            // A seat already in the SITOUT state makes this button act as a return
                            // to play; any other state sends a sit-out request instead.
                            if (GetSeatControl(objGameTablesViewModel.MySeatNo).PlayerControlState == PlayerState.SITOUT)
                            {
                                // Returning needs a stack strictly larger than the big blind, so a
                                // stack exactly equal to it is refused; in a tournament the
                                // refusal is silent, on a cash table a toast asks for a reload.
                                if (GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerCredit > objGameTablesViewModel.BigBlind)
                                {
                                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute($"BACK\t{App.objMainUserViewModel.UserEmail}\t{objGameTablesViewModel.tableid}\n");
                                }
                                else if (!IsTourney)
                                {
                                    CustomToast.ShortMessage("You are out of chips, please reload to join the game.");
                                }
                            }
                            else
                            {
                                // A non-blank, non-null first hole card means the player is still
                                // in the current hand, so the toast tells them the sit-out takes
                                // effect from the next hand.
                                if (ObjPlayerCards.PlayerCard1 != GameTableCard.BLANKIMAGE && ObjPlayerCards.PlayerCard1 != null)
                                {
                                    CustomToast.LongMessageBottom("You'll sitout from next hand.");
                                }
                                // The sit-out request is sent whether or not the player holds
                                // cards; the server is given the user's email and the table id.
                                objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute($"SITOUT\t{App.objMainUserViewModel.UserEmail}\t{objGameTablesViewModel.tableid}\n");
                            }
                        }
                        else
                        {
                            CustomToast.ShortMessage("Sit at table first");
                        }
                        break;
                    // Closes the menu without any other action.
                    case "SliderClose":
                        ShowMenuControl(false);
                        break;
                    case "INFO":
                        // Play-money users get no info popup and the menu stays open.
                        if (!ModCommon.IsPlayMoneyUser)
                        {
                            if (ModCommon.IsGameTableOpen)
                            {
                                if (!IsTourney)
                                {
                                    if (!ObjgameTableInfoPopup.IsPageOpen)
                                    {
                                        ObjgameTableInfoPopup.IsPageOpen = true;
                                        ObjgameTableInfoPopup.tableid = objGameTablesViewModel.tableid;
                                        ObjgameTableInfoPopup.TableName = objGameTablesViewModel.TableName;
                                        // The limits and rake cap are stored as strings in the
                                        // view model and parsed with float.Parse, which follows
                                        // the current culture; text that does not parse throws and
                                        // ends the action through the catch.
                                        ObjgameTableInfoPopup.Min_Limit = float.Parse(objGameTablesViewModel.Min_Limit);
                                        ObjgameTableInfoPopup.Max_Limit = float.Parse(objGameTablesViewModel.Max_Limit);
                                        ObjgameTableInfoPopup.Rake = objGameTablesViewModel.RPercent;
                                        ObjgameTableInfoPopup.ShowGameLimit = objGameTablesViewModel.StakeType;
                                        ObjgameTableInfoPopup.RakeCap = float.Parse(objGameTablesViewModel.MRake);
                                        ObjgameTableInfoPopup.ShowGameType = objGameTablesViewModel.ShowGameType;
                                        await PopupNavigation.Instance.PushAsync(ObjgameTableInfoPopup, true);
                                    }
                                }
                                else
                                {
                                    if (!ObjTourneyInfo.IsPageOpen)
                                    {
                                        ObjTourneyInfo.IsPageOpen = true;
                                        ObjTourneyInfo.TourneyId = objGameTablesViewModel.TourneyID;
                                        ObjTourneyInfo.MyRank = objGameTablesViewModel.MyRank;
                                        await PopupNavigation.Instance.PushAsync(ObjTourneyInfo, true);
                                    }
                                }
                                // The menu is hidden even when the info popup was already open, so
                                // a repeated tap just closes the menu.
                                ShowMenuControl(false);
                            }
                        }
                        break;
                    case "VISUALIZER":
                        // The menu is hidden through the control itself, passing the current
                        // sit-out state, instead of through ShowMenuControl.
                        PlayerMenuControl.ShowHideMenuControl(false, ActionControl.IsPlayerSitout);
                        // The visualizer filter is requested through MessagingCenter with a
                        // four-item array: the literal "1", the table id, the session id as text
                        // and the game id.
                        MessagingCenter.Send((App)Application.Current, "OPENVISUALIZERFILTER", new string[] {
                            "1", objGameTablesViewModel.tableid,
                            objGameTablesViewModel.SessionID.ToString(),
                            objGameTablesViewModel.GameID
                        });
                        break;
                    case "CASHIER":
                        if (!ModCommon.IsPlayMoneyUser)
                        {
                            // ModalStack's last entry is the top modal page, so a CashierHomePage
                            // is pushed only when one is not already on top.
                            if (!(Navigation.ModalStack.Count != 0 && Navigation.ModalStack.Last().GetType() == typeof(CashierHomePage)))
                            {
                                App.objMainUserViewModel.isBackBtnVisible = true;
                                // The back button flag is set before the cashier page is pushed,
                                // and the page opens on its dashboard view.
                                await Navigation.PushModalAsync(new CashierHomePage("DASHBOARD"));
                            }
                            ShowMenuControl(false);
                        }
                        break;
                    case "STATS":
                        if (ModCommon.IsGameTableOpen)
                        {
                            if (!IsTourney)
                            {
                                // Cash tables show the realtime result popup with both the seated
                                // player list and the watcher list.
                                if (!ObjplayerRealtimeResult.IsPageOpen)
                                {
                                    ObjplayerRealtimeResult.IsPageOpen = true;
                                    ObjplayerRealtimeResult.objPlayerList = tablePlayerList;
                                    ObjplayerRealtimeResult.objWatcherPlayerList = tableWatcherList;
                                    await PopupNavigation.Instance.PushAsync(ObjplayerRealtimeResult, true);
                                }
                            }
                            else
                            {
                                if (!ObjrunningTourneyInfo.IsPageOpen)
                                {
                                    ObjrunningTourneyInfo.IsPageOpen = true;
                                    // Tournament tables show the running tournament popup, which
                                    // needs the tournament id as an integer; a non-numeric
                                    // TourneyID throws and is logged by the catch.
                                    ObjrunningTourneyInfo.TourID = Convert.ToInt32(objGameTablesViewModel.TourneyID);
                                    await PopupNavigation.Instance.PushAsync(ObjrunningTourneyInfo, true);
                                }
                            }
                            // Hidden after either popup branch, including when the chosen popup
                            // was already open.
                            ShowMenuControl(false);
                        }
                        break;
                }
            }
            catch (global::System.Exception ex)
            {
                global::TelviVia.UtilityClasses.ModCommon.TraceLog("Error PlayerMenuControl_OnClicked " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// <para>
        ///   Opens the sponsor web view popup when tapped, if enabled and not already open.
        /// </para>
        /// </summary>
        private void OnSponserLogoTapped()
        {
            try
            {
                // Both the sponsor feature setting and a non-empty sponsor link are required;
                // otherwise the tap does nothing.
                if (SettingsImplementationChanges.IsEnableSponsor && objGameTablesViewModel.SponserLink != "")
                {
                    // An open web view blocks a second one; a closed or missing one is replaced by
                    // a new page for the current link.
                    if (ObjWebView != null)
                    {
                        if (ObjWebView.IsPageOpen)
                        {
                            return;
                        }
                    }
                    // A new web view is built on every allowed tap, so a changed sponsor link is
                    // always picked up.
                    ObjWebView = new ProfileWebView(objGameTablesViewModel.SponserLink);
                    ObjWebView.IsPageOpen = true;
                    PopupNavigation.Instance.PushAsync(ObjWebView, true);
                }
            }
            catch (global::System.Exception ex)
            {
                global::TelviVia.UtilityClasses.ModCommon.TraceLog("Error OnSponserLogoTapped " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// <para>
        ///   Handles tap event on the bottom menu background. Sends tournament settings and hides the menu.
        /// </para>
        /// </summary>
        private void OnBottomMenuBGTapped()
        {
            try
            {
                // Tapping the dimmed background outside the bottom menu sends the tournament
                // settings command before the menu closes.
                SendTourenySettingsCommand();
                ShowBottomMenuAnimation(false);  // Hides the bottom menu animation in the UI.
            }
            catch (global::System.Exception ex)
            {
                ShowBottomMenuAnimation(false);  // Ensures the bottom menu is hidden in case of an error.
                global::TelviVia.UtilityClasses.ModCommon.TraceLog("Error GameTable OnBottomMenuBGTapped " + ex.Message + ex.StackTrace);  // Logs the error.
            }
        }

        /// <summary>
        /// <para>
        ///   Toggles the visibility of the player menu slider popup.
        /// </para>
        /// </summary>
        private void SliderOpenClose()
        {
            try
            {
                // The menu's own visibility decides the direction, so the same control both opens
                // and closes the slider.
                if (!PlayerMenuControl.IsVisible)
                {
                    // Opens the menu control
                    ShowMenuControl(true);
                    PlayerMenuControl.ShowHideMenuControl(true, ActionControl.IsPlayerSitout);
                }
                else
                {
                    // Hides the menu control
                    ShowMenuControl(false);
                    PlayerMenuControl.ShowHideMenuControl(false, ActionControl.IsPlayerSitout);
                }
            }
            catch (global::System.Exception ex)
            {
                global::TelviVia.UtilityClasses.ModCommon.TraceLog("Error SliderOpenClose " + ex.Message + ex.StackTrace);  // Logs any exceptions.
            }
        }

        /// <summary>
        /// <para>
        ///   Handles the click on the "LOBBY" button. Sends a message to exit the game or checks for action availability.
        /// </para>
        /// </summary>
        private void LobbyClicked(object sender, EventArgs args)
        {
            try
            {
                // If the player's seat number is greater than 0, meaning they're seated
                if (objGameTablesViewModel.MySeatNo > 0)
                {
                    // If the player's action button is visible, meaning they're expected to take action
                    if (PlayerActionButton.IsVisible)
                    {
                        // Show a message asking the player to take action before exiting the table
                        CustomToast.LongMessage("Please take action before leaving the table.");
                    }
                    else
                    {
                        // Send a message to exit the game table
                        MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", false);
                    }
                }
                else
                {
                    // If the player is not seated, exit the game table directly
                    MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", false);
                }
            }
            catch (global::System.Exception)
            {
                // Catch any exceptions silently (no logging happens)
            }
        }

        /// <summary>
        /// <para>
        ///   Handles the logic when a user attempts to exit the game table.
        /// </para>
        /// </summary>
        private void OnCloseClicked()
        {
            try
            {
                // Check if the player is currently seated at the game table
                if (objGameTablesViewModel.MySeatNo > 0)
                {
                    // If the player's action button is visible, notify them to take action before exiting
                    if (PlayerActionButton.IsVisible)
                    {
                        // A seated player who must still act is blocked from leaving and only sees
                        // this toast.
                        CustomToast.LongMessage("Please take action before leaving the table.");
                    }
                    else if (ModCommon.IsGameTableOpen && !(ObjTableExitPopup.IsPageOpen is not false))
                    {
                        // Display the exit confirmation popup
                        ObjTableExitPopup.IsInGame = ObjPlayerCards.PlayerCard1 != GameTableCard.BLANKIMAGE && ObjPlayerCards.PlayerCard1 != null;
                        // The flag is set before the push so a repeated tap cannot stack a second
                        // exit popup; when the table is closed or the popup is already open,
                        // nothing happens.
                        ObjTableExitPopup.IsPageOpen = true;
                        // The push is not awaited, so this method returns while the popup is still
                        // opening, and the exit itself happens from that popup.
                        PopupNavigation.Instance.PushAsync(ObjTableExitPopup, true);
                    }
                }
                else
                {
                    // Exit the game table directly if no player is seated
                    OnExitTable(true);
                }
            }
            catch (Exception ex)
            {
                // Log any exceptions that occur while exiting the game table
                ModCommon.TraceLog("GameTable OnCloseClicked" + ex.Message);
            }
        }
    }
}
