/*
 * Drains queued server commands and turns each one into table state changes and view
 * notifications, stopping early whenever an animation is running. Each queued string is split on
 * tabs, and the first field selects a case in one large switch. Most cases forward the whole field
 * array through UpdateGameTableAllCommands with seat 0, or through UpdateGameTablePlayerCommands
 * with a seat number read from a fixed field. Some cases first store values that later handlers
 * read, such as MySeatNo, SessionID, HandNumber, PotValue, the blinds or the reserve seat. A
 * failing command is logged and skipped, and the isrunning flag is cleared in a finally block when
 * the drain ends.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using TelviVia.Models;
using TelviVia.Services;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace TelviVia.ViewModels.GameTables
{
    public partial class GameTablesViewModel : TelviVia.Models.Table
    {
        /// <summary>
        /// Processes commands one at a time on the calling thread and returns an already completed
        /// task, so awaiting it adds no asynchrony. It is called again to resume a drain that an
        /// animation interrupted.
        /// </summary>
        public Task ProcessAllCommands()
        {
            try
            {
                // The loop ends as soon as the queue is empty or IsAnimating becomes true.
                // Commands still queued at that point stay there for a later call, which keeps
                // table updates from overlapping a running animation.
                while (MessageQueue.Count != 0 && !IsAnimating)
                {
                    string command = string.Empty;
                    if (MessageQueue != null)
                    {
                        // Takes the oldest queued command. A command string is tab separated, so
                        // "THISHAND\t42" becomes the fields ["THISHAND", "42"].
                        MessageQueue.TryDequeue(out command);
                    }

                    var objparam = command.Split('\t').ToArray();
                    // A missing field or an unparsable number in one command throws here. The
                    // exception is logged below and the loop moves on to the next queued command.
                    try
                    {
                        switch (objparam[0])
                        {
                            case "INVITEALL":
                                // Table-wide commands pass seat 0 and the untouched field array,
                                // and the view's handler reads whatever fields it needs.
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "RELOADINFO":
                                // The toast appears only when the table is open, its tab is active
                                // and popups are not disabled in settings. Otherwise the command
                                // has no visible effect.
                                if(ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                CustomToast.LongMessageTop("Your credit will reload in next hand");
                                break;
                            case "SEATAVAILABLE":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "SITOUTMSG":
                                if(ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                CustomToast.LongMessageBottom("You are removed from the table because you were sitting out for " + objparam[1].Trim() + " Hands.");
                                break;
                            case "DISABLEINVITE":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;

                            case "HIDERELOADPANEL":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "SPLIPLAYERCHIP":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "SIDEPOT":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "MOVESIDEPOT":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "CLOSETABLE":
                                // Both CLOSETABLE and its CLOSETBL alias forward a one-element
                                // argument array holding "CLOSETABLE". Handlers therefore get the
                                // same payload for either spelling, and the server's other fields
                                // are dropped.
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], new[] { "CLOSETABLE" }));
                                break;
                            case "CLOSETBL":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], new[] { "CLOSETABLE" }));
                                break;
                            case "ISAUTHORISED":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "MAINCREDIT":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "ASK_CREDIT":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "DEALERBTN":
                                // The animation duration is set to 300 before the event is raised.
                                // Every case that sets a duration does so before it notifies the
                                // view.
                                SetAnimationDuration(300);
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "CHAT":
                                // Chat goes to the player handler addressed to the seat in field
                                // 2, not to seat 0.
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[2]), objparam[0], objparam));
                                break;
                            case "MESSAGECST":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "MESSAGE":
                                // MESSAGE uses the player handler but with seat 0, so the handler
                                // has to resolve its target from the fields.
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "SOUNDCHAT":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "TABLEINFOPLAYER":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "TABLEINFOWATCHER":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "RUNITTWICEALLOW":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "RUNITTWICECLOSE":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "HANDSTRENGTH":
                                // The hand strength display is only relevant when this user holds
                                // a seat. It is forwarded to the user's own seat under the short
                                // command name "HH".
                                if (MySeatNo > 0)
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(MySeatNo, "HH", objparam));
                                }
                                break;
                            case "EMOJI":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "CLEARTABLE":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "SESSION":
                                // SESSION only records the session id and raises no event.
                                SessionID = Convert.ToInt64(objparam[1]);
                                break;
                            case "THISHAND":
                                // The hand number is stored before the event so that handlers
                                // reading HandNumber already see the new value.
                                HandNumber = Convert.ToInt64(objparam[1]);
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "CLEARSTANDUPNSITOUT":
                                // Resets this user to unseated (-1) before notifying the player
                                // views. In a tournament the table then switches to watcher mode.
                                MySeatNo = -1;
                                SetAllPlayerAction.Invoke("CLEARMYSEATNUMBER", objparam);
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, "CLEARSTANDUPNSITOUT", objparam));
                                if (IsTourney)
                                {
                                    IsTourneyWatcher.Invoke(true);
                                }

                                break;
                            case "OK":
                                try
                                {
                                    // The seat is cleared and the seat controls are reopened
                                    // first, so the new seat assignment is applied on a reset
                                    // table.
                                    MySeatNo = -1;
                                    SetAllPlayerAction.Invoke("CLEARMYSEATNUMBER", objparam);
                                    OpenPlayerSeatControlAction.Invoke();
                                    // Field 3 replaces SessionID only when it is positive. A zero
                                    // keeps the current session.
                                    if (Convert.ToInt64(objparam[3]) > 0)
                                    {
                                        SessionID = Convert.ToInt64(objparam[3]);
                                    }
                                    // Field 2 is the assigned seat. For "OK\tx\t4\t1234", MySeatNo
                                    // becomes 4, SessionID becomes 1234, seat 4 is marked as the
                                    // user's, and the main client requests CREDITINFO. A seat of 0
                                    // leaves MySeatNo at -1.
                                    if (Convert.ToInt32(objparam[2]) > 0)
                                    {
                                        MySeatNo = Convert.ToInt32(objparam[2]);

                                        isStandup = false;
                                        UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(MySeatNo, "SETMYASEATNUMBER", objparam));
                                        // The credit request goes through the main user socket
                                        // client, not through this table's own client.
                                        App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                                    }
                                    SetPlayerSeatControlAction.Invoke();
                                    // In a tournament, a user without a seat after OK becomes a
                                    // watcher. Every other outcome turns watcher mode off.
                                    if (IsTourney && MySeatNo <= 0)
                                    {
                                        IsTourneyWatcher.Invoke(true);
                                    }
                                    else
                                    {
                                        IsTourneyWatcher.Invoke(false);
                                    }
                                    if (IsTourney)
                                    {
                                        // Tournament tables reset the sponsor area to its default
                                        // size after seating.
                                        SetDefaultSponserSize.Invoke(false);
                                    }
                                }
                                catch (Exception E)
                                {
                                    // OK has its own catch, so a failure here is logged with the
                                    // full command and the switch still exits normally.
                                    ModCommon.TraceLog($"ERROR AT OK cmd = {command}" + $" , [MESSAGE : {E.Message} ,STACK TRACE : {E.StackTrace}]");
                                }

                                break;
                            case "JOINTBL":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "WAITRANK":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "CLEARJOINWAITLIST":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "TABLEFULL":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "NOTTABLEFULL":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "RESERVED":
                                // Field 1 is a comma-separated list of seats, passed as a string
                                // array together with field 2.
                                ReserveAction.Invoke(objparam[1].Split(','), objparam[2]);
                                break;
                            case "RESERVEDSEATS":
                                MarkReserveAction.Invoke(objparam[1].Split(','));
                                break;
                            case "SEATRESERVED":
                                // SEATRESERVED marks the seat in field 1 as reserved. Both
                                // unreserve variants below clear it with the same call.
                                SetReserveUnReserveAction.Invoke(Convert.ToInt32(objparam[1]), true);
                                break;
                            case "SEATUNRESERVED":
                                SetReserveUnReserveAction.Invoke(Convert.ToInt32(objparam[1]), false);
                                break;
                            case "SEATUNRESERVEDTOME":
                                SetReserveUnReserveAction.Invoke(Convert.ToInt32(objparam[1]), false);
                                break;
                            case "PLAYERS":
                                // The user's email is compared with field 4 case-insensitively. On
                                // a match, the seat in field 3 becomes MySeatNo. The details are
                                // sent to that seat whether or not it matched.
                                if (App.objMainUserViewModel.UserEmail.ToUpper() == Convert.ToString(objparam[4]).ToUpper())
                                {
                                    MySeatNo = Convert.ToInt32(objparam[3]);
                                }
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[3]), "SETDETAILS", objparam));
                                break;
                            case "INSUFFICIENTCREDIT":
                                // A pending reservation recorded in SeatNoForReserve is released
                                // when credit is refused. The marker is then reset to -1 in every
                                // case, so the next refusal does not release it again.
                                if (SeatNoForReserve > 0)
                                {
                                    SetReserveUnReserveAction.Invoke(SeatNoForReserve, false);
                                }
                                SeatNoForReserve = -1;
                                if(ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                CustomToast.LongMessage(objparam[2]);

                                break;
                            case "INSUFFICIENTBALANCE":
                                // Handled the same way as INSUFFICIENTCREDIT: the pending reserve
                                // seat is released, the marker is reset and field 2 is shown.
                                if (SeatNoForReserve > 0)
                                {
                                    SetReserveUnReserveAction.Invoke(SeatNoForReserve, false);
                                }
                                SeatNoForReserve = -1;
                                if(ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                CustomToast.LongMessage(objparam[2]);

                                break;
                            case "CREDIT":
                                // The seat number for a credit update comes from field 2, and the
                                // command is renamed PLAYERCREDIT for the player handler.
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[2]), "PLAYERCREDIT", objparam));
                                break;
                            // IS_BACK and BACK1 share one handler and both forward their original
                            // name.
                            case "IS_BACK":
                            case "BACK1":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "IS_SITOUT":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "SWAPSEATANDROID":

                                // The table view is notified first. Then the seat in field 4 is
                                // cleared with flag "1" if this user is seated or the table is a
                                // tournament, and with "0" otherwise.
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                if (MySeatNo > 0 || IsTourney)
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[4]), "CLEARDETAILS", new[] { "1" }));
                                }
                                else
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[4]), "CLEARDETAILS", new[] { "0" }));
                                }
                                // If the vacated seat was the user's own, MySeatNo returns to -1
                                // so later commands treat the user as unseated.
                                if (Convert.ToInt32(objparam[4]) == MySeatNo)
                                {
                                    MySeatNo = -1;
                                }
                                break;

                            case "ALREADY_LOGIN":
                                if (objAsyncSocketClient != null)
                                {
                                    // This table's socket is disconnected, closed and dropped, and
                                    // the client is marked as not connected before its event
                                    // handlers are detached.
                                    objAsyncSocketClient.ObjSocket.Disconnect(false);
                                    objAsyncSocketClient.ObjSocket.Close();
                                    objAsyncSocketClient.ObjSocket = null;
                                    objAsyncSocketClient.Connected = false;
                                    objAsyncSocketClient.OnCommandReceived -= async obj2 =>
                                    {
                                        await ObjAsyncSocketClient_CommandReceivedAsync(obj2);
                                    };
                                    objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                                    objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                                }
                                // Whether or not a table client existed, the main client still
                                // requests CREDITINFO.
                                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                                break;

                            case "FREESEAT":
                                // The occupied-seat toast is shown only for seat numbers 1 through
                                // 9, and it ignores the popup settings used by the other toasts.
                                // The credit request is sent either way.
                                if(Convert.ToInt32(objparam[1]) > 0 && Convert.ToInt32(objparam[1]) < 10 )
                                {
                                    CustomToast.LongMessage("Seat# " + objparam[1] + " is already occupied by other player. \n Please try other open seat.");
                                }
                                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                                break;

                            case "LOGOUT":
                                // Field 4 is the seat that logged out. The clear-details flag
                                // follows the same rule as in SWAPSEATANDROID.
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                if (MySeatNo > 0 || IsTourney)
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[4]), "CLEARDETAILS", new[] { "1" }));
                                }
                                else
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[4]), "CLEARDETAILS", new[] { "0" }));
                                }
                                // Only the user's own logout in a cash game tears down or
                                // reconnects the connection. A tournament logout for the user's
                                // seat is handled in the branch below instead.
                                if (Convert.ToInt32(objparam[4]) == MySeatNo && !IsTourney)
                                {
                                    if (isCloseApplication)
                                    {

                                        // When the application is closing, the queue is emptied
                                        // and the connection is closed. The while condition then
                                        // finds no commands, so this drain ends after the current
                                        // command.
                                        SetAnimationDuration(true);
                                        MessageQueue.Clear();
                                        CloseSocketConnection();
                                        MySeatNo = -1;
                                    }
                                    else
                                    {
                                        // When the user only stands up, the keep-alive counter is
                                        // set to 5, handlers are detached and the queue is cleared
                                        // before SocketReconnectForStandUp. Commands still queued
                                        // for the old seat are therefore never processed.
                                        objAsyncSocketClient.KeepAliveCounter = 5;
                                        objAsyncSocketClient.OnCommandReceived -= async obj2 =>
                                        {
                                            await ObjAsyncSocketClient_CommandReceivedAsync(obj2);
                                        };
                                        objAsyncSocketClient.OnDisconnected -= ObjAsyncSocketClient_Disconnected;
                                        objAsyncSocketClient.OnConnected -= ObjAsyncSocketClient_OnConnected;
                                        MessageQueue.Clear();
                                        SocketReconnectForStandUp();

                                    }
                                }
                                else if(Convert.ToInt32(objparam[4]) == MySeatNo && IsTourney)
                                {
                                    // A tournament logout for the user's own seat is treated as
                                    // busting out. The seat and rank are cleared, IMBUSTED is sent
                                    // to that seat, and the table is cleared with animation
                                    // enabled.
                                    IsClearTableWithAnimation = true;
                                    MySeatNo = -1;
                                    MyRank = "";
                                    UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[4]), "IMBUSTED", objparam));
                                    SetClearTableAction.Invoke();
                                }
                                // Every LOGOUT ends with a credit request on the main client. It
                                // also sends an ActiveTableListAndCount message with the current
                                // App as sender, for any subscribers to refresh.
                                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));

                                MessagingCenter.Send(Application.Current as App, "ActiveTableListAndCount");
                                break;
                            case "ALLPLAYERCARDS":
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[1]), "ALLPLAYERCARDS", objparam));
                                break;
                            case "POSTBIGBLIND":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "POSTSMALLBLIND":
                                SetAnimationDuration(300);
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "SHUFFLECARDS":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "PLAYERCARDS":
                                // Dealing turns off animated table clearing. The card animation
                                // runs before UpdateGameTable receives the same fields renamed to
                                // ALLPLAYERCARDS.
                                IsClearTableWithAnimation = false;
                                SetPlayerCardsAnimationAction.Invoke(objparam);
                                UpdateGameTable.Invoke(new Views.GameTables.CmdEventArgs(0, "ALLPLAYERCARDS", objparam));

                                break;
                            case "PLAYERCARDSINGAME":
                                // Field 3 holds the cards separated by spaces. Only those card
                                // tokens are passed, addressed to the seat in field 1.
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[1]), "PLAYERCARDSINGAME", objparam[3].Split(' ')));
                                break;
                            case "VIEWCHIPS":
                                // Chip display is enabled before the seat in field 1 receives its
                                // amount, which is parsed from field 2.
                                IsPlayerChipsVisible = true;
                                SetPlayerChipsAction.Invoke(Convert.ToInt32(objparam[1]), Convert.ToDouble(objparam[2]));
                                break;
                            case "POTCHIP":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "POTAMT":
                                // PotValue is stored before the view is notified, so handlers see
                                // the new pot amount.
                                PotValue = Convert.ToDouble(objparam[1]);
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "RAKE":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "MOVE":
                                // MOVE runs with a short 50 duration. It notifies the move handler
                                // first and then the acting seat given in field 1.
                                SetAnimationDuration(50);
                                UpdateGameTableMove?.Invoke(new Views.GameTables.CmdEventArgs(0, "MOVEPLAYERACTION", objparam));
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[1]), "MOVEPLAYERACTION", objparam));
                                break;
                            case "PREPLAYBTNS":
                                SetAnimationDuration(50);
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, "PREPLAY", objparam));
                                break;
                            case "PLAYERACTION":
                                SetAnimationDuration(50);
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[1]), "PLAYERACTION", objparam));
                                break;
                            case "PLAYERSTATUS":
                                // Only the status text in field 2 is passed on as the callout for
                                // the seat in field 1.
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[1]), "CALLOUT", new[] { objparam[2] }));
                                break;
                            case "RESTART":
                                // Only a restart whose trimmed reason equals "Blind Refund."
                                // clears the table, and it does so without animation. Any other
                                // reason is ignored.
                                if (objparam[2].ToString().Trim() == "Blind Refund.")
                                {
                                    IsClearTableWithAnimation = false;
                                    SetClearTableAction.Invoke();
                                }
                                break;
                            case "CLEARINSTANCE":
                                SetAnimationDuration(300);
                                // Uses the animated clear action, with a 300 duration set first.
                                SetClearTableActionWithAnimation.Invoke();
                                break;

                            case "STARTGAME":
                                // Fields 7 and 8 are the seats that receive the SB and BB
                                // callouts.
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[7]), "CALLOUT", new[] { "SB" }));
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[8]), "CALLOUT", new[] { "BB" }));
                                break;
                            case "TBLCARDS":
                                {
                                    // A value of -1 in field 1 means there are no community cards
                                    // to draw. Otherwise fields 1 to 5 are passed as five
                                    // integers.
                                    if (Convert.ToInt32(objparam[1]) > -1)
                                    {
                                        SetDrawCommunityCards.Invoke(Convert.ToInt32(objparam[1]), Convert.ToInt32(objparam[2]), Convert.ToInt32(objparam[3]), Convert.ToInt32(objparam[4]), Convert.ToInt32(objparam[5]));
                                    }
                                    break;
                                }
                            case "RUNNINGTWICEROUND1":
                                // Round 1 passes three values from fields 1 to 3. Rounds 2 and 3
                                // pass only field 1 and pad the remaining arguments with -1. Round
                                // 1 uses a longer 1500 duration than the 1000 used for the later
                                // rounds.
                                SetAnimationDuration(1500);
                                if (Convert.ToInt32(objparam[1]) > -1)
                                {
                                    SetRITTableRoundAction.Invoke(1, Convert.ToInt32(objparam[1]), Convert.ToInt32(objparam[2]), Convert.ToInt32(objparam[3]));
                                }
                                break;
                            case "RUNNINGTWICEROUND2":
                                SetAnimationDuration(1000);
                                if (Convert.ToInt32(objparam[1]) > -1)
                                {
                                    SetRITTableRoundAction.Invoke(2, Convert.ToInt32(objparam[1]), -1, -1);
                                }
                                break;
                            case "RUNNINGTWICEROUND3":
                                SetAnimationDuration(1000);
                                if (Convert.ToInt32(objparam[1]) > -1)
                                {
                                    SetRITTableRoundAction.Invoke(3, Convert.ToInt32(objparam[1]), -1, -1);
                                }
                                break;
                            case "ROUND1":
                                // These are the regular table rounds, laid out the same way as the
                                // run-it-twice rounds above but sent to SetTableRoundAction.
                                SetAnimationDuration(1500);
                                if (Convert.ToInt32(objparam[1]) > -1)
                                {
                                    SetTableRoundAction.Invoke(1, Convert.ToInt32(objparam[1]), Convert.ToInt32(objparam[2]), Convert.ToInt32(objparam[3]));
                                }
                                break;
                            case "ROUND2":
                                SetAnimationDuration(1000);
                                if (Convert.ToInt32(objparam[1]) > -1)
                                {
                                    SetTableRoundAction.Invoke(2, Convert.ToInt32(objparam[1]), -1, -1);
                                }
                                break;
                            case "ROUND3":
                                SetAnimationDuration(1000);
                                if (Convert.ToInt32(objparam[1]) > -1)
                                {
                                    SetTableRoundAction.Invoke(3, Convert.ToInt32(objparam[1]), -1, -1);
                                }
                                break;
                            case "REFOLD":
                                SetAnimationDuration(800);
                                // The seat in field 2 hides its cards. The empty string gives the
                                // handler a non-empty argument array.
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[2]), "HIDECARDSFOLD", new[] { "" }));
                                break;
                            case "WINNER":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));

                                // An empty field 12 means a single winner: the seat in field 3
                                // gets a WINNER callout with the text of field 4 before its first
                                // '#'.
                                if (string.IsNullOrWhiteSpace(objparam[12]))
                                {
                                    UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[3]), "CALLOUT", new[] { "WINNER", objparam[4].Split('#')[0] }));
                                }
                                else
                                {
                                    // For a split pot, only the first ';' segment of field 12 is
                                    // used, and the part after its first ':' is read as
                                    // comma-separated seats. With "x:3,5;y:2", seats 3 and 5 each
                                    // get a SPLIT callout.
                                    var arrosplitpotaccount = objparam[12].Split(';')[0].Split(':')[1].Split(',');
                                    for (var i = 0; i < arrosplitpotaccount.Length; i++)
                                        UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(arrosplitpotaccount[i]), "CALLOUT", new[] { "SPLIT", objparam[4].Split('#')[0] }));
                                }
                                // This match is case-sensitive, unlike the email check in PLAYERS.
                                // It compares field 1 with the user's email and counts a win for
                                // this user.
                                if (App.objMainUserViewModel.UserEmail == Convert.ToString(objparam[1]))
                                {
                                    TotalWinnerCount++;
                                }
                                break;
                            case "WINNERRIT":
                                if (!string.IsNullOrWhiteSpace(objparam[1]))
                                {
                                    // Uses the same segment and seat parsing as a split pot in
                                    // WINNER, applied to field 1. The amount text comes from field
                                    // 2 before its first '#'.
                                    var arrosplitpotaccount = objparam[1].Split(';')[0].Split(':')[1].Split(',');
                                    for (var i = 0; i < arrosplitpotaccount.Length; i++)
                                        UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(arrosplitpotaccount[i]), "CALLOUT", new[] { "WINNERRIT", objparam[2].Split('#')[0] }));
                                }
                                break;
                            case "CRDCOMBINATION":
                                SetAnimationDuration(500);
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                // The table view is notified first, and then the seat in field 3
                                // receives the same fields.
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[3]), "CRDCOMBINATION", objparam));
                                break;

                            case "ADDONCHIPS":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "TOURNAMENTFINISHED":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "REBUYCOUNT":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));

                                break;
                            case "REBUYBREAK":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "REBUYFAILED":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "REBUYPOPUP":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "REBUYPERIODEXPIRED":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "ACTIVATEREBUY":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "DEACTIVATEREBUY":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "REBUYTHRESHOLDDONE":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "NEWTABLEID":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "STARTTOURNAMENT":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "LEVEL":
                                // Small blind and minimum stake both take field 1, big blind and
                                // maximum stake both take field 2, and field 3 is the ante. All
                                // are set before the event is raised.
                                SmallBlind = MinStake = Convert.ToSingle(objparam[1]);
                                BigBlind = MaxStake = Convert.ToSingle(objparam[2]);
                                Ante = Convert.ToSingle(objparam[3]);

                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "LEVELTIME":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "MYRANK":
                                // A non-empty field 1 becomes the rank, and an empty one clears
                                // it.
                                if (objparam[1] != "")
                                {
                                    MyRank = objparam[1];
                                }
                                else
                                {
                                    MyRank = "";
                                }
                                break;
                            case "MOVEANTE":
                                SetAnimationDuration(700);
                                // Posting antes also updates PotValue from field 1 before the
                                // event, with a 700 duration set first.
                                PotValue = Convert.ToDouble(objparam[1]);
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "BREAKTIME":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "GEOLOGOUT":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;

                            case "STARTTABLE":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            case "SHOWMUCK":
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[3]), "SHOWMUCK", objparam));
                                break;
                            case "FEATUREDITEMCOUNT":
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[1]), "FEATUREDITEMCOUNT", objparam));
                                break;
                            case "SENDCREDITFORM":
                                // Only opens the credit popup. The command's fields are not used.
                                OpenCustomCreditPopup.Invoke();
                                break;
                            case "ACTIVATETIMEBANK":
                                // The time bank is shown at the seat given in field 2.
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[2]), "ACTIVATETIMEBANK", objparam));

                                break;
                            case "MYAVATAR":
                                // The seat comes from field 1, and the command name is forwarded
                                // unchanged.
                                UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(objparam[1]), objparam[0], objparam));
                                break;
                            case "TBLSPONSOR":
                                {
                                    try
                                    {
                                        // Field 2 is the logo. An empty logo keeps the default
                                        // sponsor size, and any other value switches to the
                                        // sponsor size. Field 3 is the link.
                                        SponserLogo = objparam[2].ToString();
                                        if (objparam[2].ToString() == "")
                                        {
                                            SetDefaultSponserSize.Invoke(false);
                                        }
                                        else
                                        {
                                            SetDefaultSponserSize.Invoke(true);
                                        }
                                        SponserLink = objparam[3].ToString();
                                    }
                                    catch (Exception)
                                    {
                                        // A missing field lands here and restores the default
                                        // size. A logo already stored from field 2 stays set.
                                        SetDefaultSponserSize.Invoke(false);
                                    }
                                    break;
                                }
                            case "GSMBROADCASTINVITATION":
                                    // This toast ignores the popup settings and table state
                                    // checked by the other toasts.
                                    CustomToast.ShortMessage(objparam[1]);
                                break;
                            case "FINALTBL":
                                {
                                    UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                                }
                            case "VISIBLEICM":
                            {
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            }
                            case "FINALDEAL":
                            {
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            }
                            case "ICMAGREEDCOUNT":
                            {
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                break;
                            }
                            case "PROGRESSIVE":
                            {
                                // Field 1 holds '|' separated entries whose ':' parts carry a seat
                                // number at index 1. With "a:2:10|b:6:25", seat 2 receives
                                // ["a","2","10"] and seat 6 receives ["b","6","25"].
                                var arrbounty = objparam[1].Split('|');
                                for (var i = 0; i < arrbounty.Length; i++)
                                {
                                    var arrboutyattr = arrbounty[i].Split(':');
                                    UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(arrboutyattr[1]), "BOUNTYAMOUNT", arrboutyattr));
                                }
                                break;
                            }
                            case "SINGLEBOUNTYUPDATE":
                            {
                                // Parsed and dispatched the same way as PROGRESSIVE, one
                                // BOUNTYAMOUNT update per entry.
                                var arrbounty = objparam[1].Split('|');
                                for (var i = 0; i < arrbounty.Length; i++)
                                {
                                    var arrboutyattr = arrbounty[i].Split(':');
                                    UpdateGameTablePlayerCommands?.Invoke(new Views.GameTables.CmdEventArgs(Convert.ToInt32(arrboutyattr[1]), "BOUNTYAMOUNT", arrboutyattr));
                                }
                                break;
                            }
                            case "BOUNTYHUNTERMSG":
                                // Field 1 holds the message text, shown under the usual popup
                                // gating.
                                if (ModCommon.IsGameTableOpen && IsGameTabActive && !SettingsImplementationChanges.IsDisablePopup)
                                    CustomToast.LongMessage(objparam[1]);

                                break;
                            case "TOURNAMENTPAYOUT":
                                {
                                    UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));
                                    break;
                                }
                            case "CLEARBREAK":
                                UpdateGameTableAllCommands?.Invoke(new Views.GameTables.CmdEventArgs(0, objparam[0], objparam));

                                break;
                            case "GAMERAKE":
                                // The two rake values are kept as the raw strings from fields 1
                                // and 2, and no event is raised.
                                RPercent = objparam[1];
                                MRake = objparam[2];
                                break;
                        }
                    }
                    catch (Exception E)
                    {
                        // Logs the command name and the full string for any failure inside a case,
                        // then the loop continues with the next queued command.
                        ModCommon.TraceLog($"ERROR AT PROCEESS ALL COMMNADS[INNER] cmd = {objparam[0]} || FullCmd = {command}" + $" || [MESSAGE : {E.Message} ,STACK TRACE : {E.StackTrace}]");

                    }

                }
            }
            catch (Exception e)
            {
                // An exception raised outside the per-command try ends the whole drain. Commands
                // left in the queue wait for the next call.
                ModCommon.TraceLog($"ERROR AT PROCEESS ALL COMMNADS ," + $"MESSAGE : {e.Message} ,STACK TRACE : {e.StackTrace}");
            }
            finally
            {
                // Cleared on every exit path, including an early stop for an animation or an
                // exception.
                isrunning = false;
            }
            return Task.CompletedTask;
        }
    }
}
