/*
 * Configures ten fixed seat controls (Player1–Player10) for the current table, applies a table
 * theme, resets the main pot, wires view-model actions to page handlers, and reacts to per-seat
 * commands. PlayersServerActions hands objBaseGameTable to every seat, subscribes the page's
 * handlers to objGameTablesViewModel events, builds coordinate tables from objTable.Maxplayers,
 * and then opens and positions the seat controls on the UI thread.
 * ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl first forwards each command to
 * objBaseGameTable. It then builds CurrentHandDeatials from the local player's SETDETAILS and adds
 * other players' cards to it on ALLPLAYERCARDS. Exceptions are caught inside each method and
 * either logged through ModCommon.TraceLog or ignored, so none reach the caller.
 */
using Newtonsoft.Json;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.GameTableVisualizer;
using TelviVia.Views.GameTables;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage
    {
        #region Methods

        /// <summary>
        /// Copies the page's game-type flags into all ten seat models. Each flag is copied on its
        /// own, so if several Omaha variant fields are true on the page, the seats get all of them.
        /// </summary>
        public void SetGameTypeToPlayerControl()
        {
            try
            {
                Player1.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player2.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player3.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player4.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player5.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player6.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player7.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player8.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player9.OBJPlayerModel.IsOmaha = IsOmahaTable;
                Player10.OBJPlayerModel.IsOmaha = IsOmahaTable;

                Player1.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player2.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player3.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player4.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player5.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player6.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player7.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player8.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player9.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;
                Player10.OBJPlayerModel.IsOmaha5Card = IsOmahaTable5;

                Player1.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player2.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player3.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player4.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player5.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player6.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player7.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player8.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player9.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;
                Player10.OBJPlayerModel.IsOmaha6Card = IsOmahaTable6;

                Player1.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player2.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player3.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player4.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player5.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player6.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player7.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player8.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player9.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;
                Player10.OBJPlayerModel.IsOmaha7Card = IsOmahaTable7;

                Player1.OBJPlayerModel.IsTourney = IsTourney;
                Player2.OBJPlayerModel.IsTourney = IsTourney;
                Player3.OBJPlayerModel.IsTourney = IsTourney;
                Player4.OBJPlayerModel.IsTourney = IsTourney;
                Player5.OBJPlayerModel.IsTourney = IsTourney;
                Player6.OBJPlayerModel.IsTourney = IsTourney;
                Player7.OBJPlayerModel.IsTourney = IsTourney;
                Player8.OBJPlayerModel.IsTourney = IsTourney;
                Player9.OBJPlayerModel.IsTourney = IsTourney;
                Player10.OBJPlayerModel.IsTourney = IsTourney;

                Player1.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player2.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player3.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player4.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player5.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player6.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player7.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player8.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player9.OBJPlayerModel.IsAnonymousTable = IsAnonymous;
                Player10.OBJPlayerModel.IsAnonymousTable = IsAnonymous;

                // This block must stay after the IsOmaha assignments above. When IsOmahaTourney is
                // true it overrides IsOmaha on every seat. When it is false, IsOmaha keeps the
                // IsOmahaTable value already set.
                if (IsOmahaTourney)
                {
                    Player1.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player2.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player3.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player4.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player5.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player6.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player7.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player8.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player9.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                    Player10.OBJPlayerModel.IsOmaha = IsOmahaTourney;
                }
            }
            catch (Exception ex)
            {
                // An exception, such as a seat whose OBJPlayerModel is null, stops the remaining
                // assignments. Seats handled before the failure keep the new values, and later
                // ones keep their old values.
                ModCommon.TraceLog(string.Format("GameTable - SetGameTypeToPlayerControl() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Picks the table background and card-back names from settings, using "GameTable4" and
        /// "backcard1" when a setting is the empty string. It then asks the base table to refresh
        /// the seat controls with a CHANGETHEME command addressed to seat 0.
        /// </summary>
        public void SetTableTheme()
        {
            try
            {
                // Only the empty string falls back to the default. A null setting is not equal to
                // "" and is assigned as it is.
                if (SettingsImplementationChanges.TABLENAME != "")
                {
                    objGameTablesViewModel.TableBackground = SettingsImplementationChanges.TABLENAME;
                }
                else
                {
                    objGameTablesViewModel.TableBackground = "GameTable4";
                }

                if (SettingsImplementationChanges.BACKCARDNAME != "")
                {
                    objGameTablesViewModel.TableDealCard = SettingsImplementationChanges.BACKCARDNAME;
                }
                else
                {
                    objGameTablesViewModel.TableDealCard = "backcard1";
                }
                // If objBaseGameTable is not set yet, the theme values are still stored in the
                // view model but no seat control is notified.
                objBaseGameTable?.NotifyPlayerControl(0, "CHANGETHEME", new string[] { "CHANGETHEME" });
            }
            catch (Exception ex)
            {
                // On an exception only the background is reset. TableDealCard keeps whatever was
                // assigned before the failure.
                objGameTablesViewModel.TableBackground = "GameTable4";
            }
            
        }

        /// <summary>
        /// Zeroes both the view model's pot value and the main pot control's chip value. Any
        /// exception is swallowed.
        /// </summary>
        public void SetMainPotDefaultPosition()
        {
            try
            {
                objGameTablesViewModel.PotValue = 0;
                MainPot.PlayerChipValue = 0;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Requires objBaseGameTable, objGameTablesViewModel and objTable to be set first. Each
        /// call adds handlers with +=, so calling it twice makes every event run its handler twice.
        /// The lambdas are not kept, so they cannot be removed later with -=.
        /// </summary>
        public void PlayersServerActions()
        {
            try
            {
                // Each seat gets the same base table object, which is what later
                // NotifyPlayerControl calls go through.
                Player1.SetBaseTableEvent(objBaseGameTable);
                Player2.SetBaseTableEvent(objBaseGameTable);
                Player3.SetBaseTableEvent(objBaseGameTable);
                Player4.SetBaseTableEvent(objBaseGameTable);
                Player5.SetBaseTableEvent(objBaseGameTable);
                Player6.SetBaseTableEvent(objBaseGameTable);
                Player7.SetBaseTableEvent(objBaseGameTable);
                Player8.SetBaseTableEvent(objBaseGameTable);
                Player9.SetBaseTableEvent(objBaseGameTable);
                Player10.SetBaseTableEvent(objBaseGameTable);

                objGameTablesViewModel.ReserveAction += (string[] obj, string obj2) => OnReserveAction(obj,obj2);
                objGameTablesViewModel.MarkReserveAction += (string[] obj) => OnMarkReserveAction(obj);
                objGameTablesViewModel.SetReserveUnReserveAction += (int obj, bool obj2) => OnSetReserveUnReserveAction(obj, obj2);
                objGameTablesViewModel.SetPlayerCardsAnimationAction += (string[] obj) => OnSetPlayerCardsAnimationAction(obj);
                objGameTablesViewModel.SetPlayerChipsAction += (int obj, double obj2) => OnSetPlayerChipsAction(obj, obj2);
                // This handler is marshalled to the UI thread and has its own try/catch. An
                // exception thrown inside the BeginInvokeOnMainThread callback would not reach the
                // outer catch. The other handlers run on whatever thread raises the event.
                objGameTablesViewModel.SetPlayerSeatControlAction += () => Device.BeginInvokeOnMainThread(() => { try { OnSetPlayerSeatControlAction(); } catch (Exception ee) { ModCommon.TraceLog("Error GameTableHandVisualizer -  SetPlayerSeatControlAction " + ee.Message.ToString() + ee.StackTrace); } });
                objGameTablesViewModel.SetClearTableAction += () => OnSetClearTableAction();
                objGameTablesViewModel.SetClearTableActionWithAnimation += () => OnSetClearTableActionWithAnimation();
                // These handlers await the page's popup and animation methods and pass the integer
                // arguments through unchanged, in the same order.
                objGameTablesViewModel.OpenCustomCreditPopup += async () => await OnOpenCustomCreditPopup();
                objGameTablesViewModel.SetTableRoundAction += async (int obj, int boj1, int boj2, int boj3) => await OpenCardAnimation(obj,boj1,boj2,boj3);
                objGameTablesViewModel.SetRITTableRoundAction += async (int obj, int boj1, int boj2, int boj3) => await OpenRITCardAnimation(obj, boj1, boj2, boj3);
                objGameTablesViewModel.SetAllPlayerAction += (string obj, string[] obj2) => OnSetAllPlayerAction(obj,obj2);

                objGameTablesViewModel.SetDrawCommunityCards += async (int obj, int boj1, int boj2, int boj3, int boj4) => await DrawCommunityCards(obj, boj1, boj2, boj3, boj4);

                // All four tables are keyed by the seat count. If Maxplayers cannot be converted
                // to an integer, Convert.ToInt32 throws into the empty catch below. Coordinates
                // are then left unset and the seat controls are never opened.
                PlayerDealerCoordinate = AnimationCLS.GetPlayerDealerCordinateNew(Convert.ToInt32(objTable.Maxplayers));
                // The temporary dealer table comes from its own call rather than being assigned
                // from PlayerDealerCoordinate.
                TempPlayerDealerCoordinate = AnimationCLS.GetPlayerDealerCordinateNew(Convert.ToInt32(objTable.Maxplayers));
                PlayerChipCoordinate = AnimationCLS.GetPlayerChipCoordinateNew(Convert.ToInt32(objTable.Maxplayers));
                PlayerSeatCoordinate = AnimationCLS.GetPlayerControlCordinateNew(Convert.ToInt32(objTable.Maxplayers));

                // Seat controls are opened before they are positioned. Both run on the UI thread
                // after the coordinate tables above exist.
                Device.BeginInvokeOnMainThread(() => { try { OnOpenPlayerSeatControlAction(); OnSetPlayerSeatControlAction(); } catch (Exception ee) { ModCommon.TraceLog("Error GameTableHandVisualizer -  SetPlayerSeatControlAction " + ee.Message.ToString() + ee.StackTrace); } });
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Does all its work synchronously and returns an already completed task. The command is
        /// forwarded first. The sending seat's name is looked up next, then the command-specific
        /// handling below updates the hand record.
        /// </summary>
        Task ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                // Stays empty when the seat number is outside 1–10 or the lookup throws.
                // ALLPLAYERCARDS then records cards under an empty name.
                string PlayerName = "";
                try
                {
                    
                    // Forwarding comes before any local parsing, so seat controls receive the
                    // command even if the handling below fails.
                    objBaseGameTable?.NotifyPlayerControl(e.playerSeatNo, e.command, e.objCommandDetails);
                    switch (e.playerSeatNo)
                    {
                        case 1: PlayerName = Player1.OBJPlayerModel.PlayerName; break;
                        case 2: PlayerName = Player2.OBJPlayerModel.PlayerName; break;
                        case 3: PlayerName = Player3.OBJPlayerModel.PlayerName; break;
                        case 4: PlayerName = Player4.OBJPlayerModel.PlayerName; break;
                        case 5: PlayerName = Player5.OBJPlayerModel.PlayerName; break;
                        case 6: PlayerName = Player6.OBJPlayerModel.PlayerName; break;
                        case 7: PlayerName = Player7.OBJPlayerModel.PlayerName; break;
                        case 8: PlayerName = Player8.OBJPlayerModel.PlayerName; break;
                        case 9: PlayerName = Player9.OBJPlayerModel.PlayerName; break;
                        case 10: PlayerName = Player10.OBJPlayerModel.PlayerName; break;
                    }
                }
                catch (Exception ex2)
                { ModCommon.TraceLog("Error GameTableHandVisualizer -  OnSetToSinglePlayerAction " + ex2.Message.ToString() + ex2.StackTrace); }

                // Kept in a separate try so that a failure in the name lookup does not stop the
                // command from being handled.
                try
                {
                    

                    switch (e.command)
                    {
                        case "SETDETAILS":
                            // Only the local player's SETDETAILS builds a new hand record. Field 7
                            // holds the card indices separated by spaces.
                            if (objGameTablesViewModel.MySeatNo == e.playerSeatNo)
                            {
                                try
                                {
                                    string[] strCardList;
                                    strCardList = e.objCommandDetails[7].Split(' ');
                                    // For example, a first token of "12" starts a new record. "-1"
                                    // skips the update and keeps the previous CurrentHandDeatials.
                                    // "-2" goes ahead and builds a record.
                                    if (!strCardList[0].Contains("-1") || strCardList[0].Contains("-2"))
                                    {
                                        // The new record is assigned before the cards are parsed.
                                        // If a token is missing or not numeric, the exception
                                        // leaves a partly filled record in CurrentHandDeatials.
                                        CurrentHandDeatials = new LastHandDetailsList();
                                        CurrentHandDeatials.otherPlayerDetails = new System.Collections.ObjectModel.ObservableCollection<OtherPlayerDetails>();
                                        CurrentHandDeatials.PlayerName = App.objMainUserViewModel.UserEmail;
                                        // The token order does not match the card fields. Token 0
                                        // goes to MyCard1 and token 1 to MyCard4, and for Omaha
                                        // tokens 2 and 3 fill MyCard2 and MyCard3. A non-Omaha
                                        // hand therefore sits in MyCard1 and MyCard4.
                                        CurrentHandDeatials.MyCard1 = ModCommon.GetDeckCard(Convert.ToInt32(strCardList[0]));
                                        CurrentHandDeatials.MyCard4 = ModCommon.GetDeckCard(Convert.ToInt32(strCardList[1]));
                                        if (IsOmahaTable || IsOmahaTourney || IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7)
                                        {
                                            CurrentHandDeatials.MyCard2 = ModCommon.GetDeckCard(Convert.ToInt32(strCardList[2]));
                                            CurrentHandDeatials.MyCard3 = ModCommon.GetDeckCard(Convert.ToInt32(strCardList[3]));
                                            // The 5-card check is a separate if. The 6-card and
                                            // 7-card checks form an if/else-if, so 6 wins when
                                            // both flags are set. A 7-card table needs at least
                                            // seven tokens, or the index read throws into the
                                            // catch below.
                                            if(IsOmahaTable5)
                                            {
                                                CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(strCardList[4]));
                                            }
                                            if (IsOmahaTable6)
                                            {
                                                CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(strCardList[4]));
                                                CurrentHandDeatials.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(strCardList[5]));
                                            }
                                            else if (IsOmahaTable7)
                                            {
                                                CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(strCardList[4]));
                                                CurrentHandDeatials.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(strCardList[5]));
                                                CurrentHandDeatials.MyCard7 = ModCommon.GetDeckCard(Convert.ToInt32(strCardList[6]));
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex2)
                                {
                                    ModCommon.TraceLog("Error GameTableHandVisualizer -  SETDETAILS " + ex2.Message.ToString() + ex2.StackTrace);
                                }
                            }

                            // The dealer chip is placed for any seat whose field 5 converts to
                            // true, not only the local seat. A conversion failure is ignored.
                            try
                            {
                                // Convert.ToBoolean accepts "True" or "False" in any letter case.
                                // Other text such as "1" throws FormatException and leaves the
                                // dealer chip unchanged.
                                if (Convert.ToBoolean(e.objCommandDetails[5]))
                                {
                                    SetDealerChip(e.playerSeatNo);
                                }
                            }
                            catch (Exception ex2)
                            {
                            }
                            break;
                        case "SETMYASEATNUMBER":
                            // This does not check e.playerSeatNo. Any SETMYASEATNUMBER command
                            // clears the reserve seat once the local player has a seat number
                            // above zero.
                            if (objGameTablesViewModel.MySeatNo > 0)
                            {
                                objGameTablesViewModel.SeatNoForReserve = -1;
                            }
                            break;
                        case "ALLPLAYERCARDS":
                           // The local player's own cards are skipped by comparing the user email
                           // with the seat's player name.
                           if (App.objMainUserViewModel.UserEmail != PlayerName)
                            {
                                OtherPlayerDetails newCards = new OtherPlayerDetails();
                                newCards.PlayerName = PlayerName;
                                if (IsOmahaTable || IsOmahaTourney || IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7)
                                {
                                    // Unlike SETDETAILS, another player's card indices are
                                    // separate fields starting at index 2. They are stored in
                                    // order, so Omaha uses fields 2–5, plus 6–8 for the larger
                                    // variants.
                                    newCards.MyCard1 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[2]));
                                    newCards.MyCard2 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[3]));
                                    newCards.MyCard3 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[4]));
                                    newCards.MyCard4 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[5]));
                                    // The variant branching is the same as in SETDETAILS. 5-card
                                    // sets MyCard5, and the if/else-if gives 6-card priority over
                                    // 7-card.
                                    if (IsOmahaTable5)
                                    {
                                        newCards.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[6]));
                                    }
                                    if (IsOmahaTable6)
                                    {
                                        newCards.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[6]));
                                        newCards.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[7]));
                                    }
                                    else if (IsOmahaTable7)
                                    {
                                        newCards.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[6]));
                                        newCards.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[7]));
                                        newCards.MyCard7 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[8]));

                                    }
                                }
                                else
                                {
                                    // A non-Omaha hand here fills MyCard1 and MyCard2, not MyCard1
                                    // and MyCard4 as in the local record.
                                    newCards.MyCard1 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[2]));
                                    newCards.MyCard2 = ModCommon.GetDeckCard(Convert.ToInt32(e.objCommandDetails[3]));
                                }
                                
                                // The cards are appended only if a SETDETAILS for the local seat
                                // has already built a record. Otherwise this player's cards are
                                // dropped.
                                if (CurrentHandDeatials !=null && CurrentHandDeatials.otherPlayerDetails!= null)
                                {
                                    CurrentHandDeatials.otherPlayerDetails.Add(newCards);
                                }
                                
                            }
                            break;
                        case "SHOWMUCK":
                            // Stores field 2 of the command. Nothing else in this method reads it.
                            ShowMuckOtherUserName = e.objCommandDetails[2];

                            break;
                        case "SINGLEBOUNTYUPDATE":
                            ModCommon.TraceLog("GameTableHandVisualizer COMMAND RECIVIED SINGLEBOUNTYUPDATE = "+e.objCommandDetails);
                            break;
                    }
                }
                catch (Exception ex2)
                { ModCommon.TraceLog(string.Format("Error OnSetToSinglePlayerAction command = {0}, Msg = {1}, Stacktrace = {2} ",e.command, ex2.Message.ToString(), ex2.StackTrace)); }
            }
            catch (Exception ex)
            { ModCommon.TraceLog("Error GameTableHandVisualizer ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl" + ex.Message.ToString() + ex.StackTrace); }
            // Also returned after any caught exception, so callers never see a faulted task.
            return Task.CompletedTask;
        }       

        #endregion
    }
}
