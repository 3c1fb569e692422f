/*
 * Handles table commands that arrive as a command name plus positional string fields, where index
 * 0 holds the command token and data starts at index 1. The main handler uses those fields to
 * update seat and chip layouts, the main pot and side-pot dictionaries, view-model display text,
 * toasts and the tournament level and break timers, all of which it shares with the other parts of
 * this page class. It runs synchronously and returns an already-completed Task. A conversion or
 * index failure in any case is caught once at the end and logged with the command name. Two
 * helpers clear the board cards after a disconnect and pass a table id to subscribers through
 * MessagingCenter.
 */
using Plugin.SimpleAudioPlayer;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels;
using TelviVia.ViewModels.GameTableVisualizer;
using TelviVia.Views.GameTables;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static TelviVia.UtilityClasses.AnimationCLS;

namespace TelviVia.Views.GameTableVisualizer
{
    public partial class GameTableHandVisualizer : ContentPage
    {
        #region =================  Table Action Method   ===============
        /// <summary>
        /// Exactly one switch case runs per call. An exception partway through a case leaves the
        /// fields it already assigned in place, and is logged at the outer catch instead of being
        /// passed back to the caller.
        /// </summary>
        private Task ObjBaseGameTableAllCommandAction_UpdatePlayerControl(CmdEventArgs e)
        {
            string[] cmdArray;
            try
            {
                // The fields are copied into an array so each case can read them by position, for
                // example cmdArray[1] is the first value after the command token.
                cmdArray = e.objCommandDetails.ToArray();
                switch (e.command)
                {
                    case "MAXPLAYERS":
                        // All four layouts come from the same seat count in field 1. For example,
                        // "MAXPLAYERS,6" builds dealer, chip and seat positions for six seats.
                        // TempPlayerDealerCoordinate is filled by its own separate call.
                        PlayerDealerCoordinate = GetPlayerDealerCordinateNew(Convert.ToInt32(cmdArray[1]));
                        TempPlayerDealerCoordinate = GetPlayerDealerCordinateNew(Convert.ToInt32(cmdArray[1]));
                        PlayerChipCoordinate = GetPlayerChipCoordinateNew(Convert.ToInt32(cmdArray[1]));
                        PlayerSeatCoordinate = GetPlayerControlCordinateNew(Convert.ToInt32(cmdArray[1]));
                        break;

                    case "LOGOUT":
                        if (Convert.ToInt32(cmdArray[4]) == objGameTablesViewModel.MySeatNo)
                        {
                        }
                        break;

                    case "SEATAVAILABLE"://"seatavailable," + user.email + "," + strVisibleSeat + "," + strHiddenSeat + "," + SeatNo + "," + Chips + "," + StrAvatar + "," + UserImagecount + ",true";
                        // Reacts only when the email in field 1 matches the current user, after
                        // trimming it and comparing in upper case. Seat notices for other users
                        // are ignored.
                        if (App.objMainUserViewModel.UserEmail.ToUpper() == cmdArray[1].Trim().ToUpper())
                        {
                            // Takes the seat number from field 2, which the format comment lists
                            // as the visible seat.
                            var player = GetSeatControl(Convert.ToInt32(cmdArray[2]));
                            // The credit popup opens only while that seat is still in the
                            // available-to-seat state.
                            if (player.PlayerControlState == UtilityClasses.PlayerState.AVIALABLETOSEAT)
                            {
                                OnOpenCustomCreditPopup();
                            }
                        }
                        break;

                    case "POSTSMALLBLIND":
                        //index 1 email, index2 1 small, 2 bit, 3 reg, 4 seatno 
                        if (PlayerDealerCoordinate.Count > 0)
                        {
                            // Here the seat comes from field 4. The Count check above skips the
                            // dealer chip until MAXPLAYERS has filled the coordinate list.
                            SetDealerChip(Convert.ToInt32(cmdArray[4]));
                        }
                        break;
                    case "SPLIPLAYERCHIP":
                        // The counter is increased before the Add. A repeated seat key in field 2
                        // makes Dictionary.Add throw, which the outer catch logs, and the counter
                        // keeps its increase.
                        SplitPotCount += 1;
                        splitPotList.Add(int.Parse(cmdArray[2]), float.Parse(cmdArray[1]));
                        break;
                    case "MOVESIDEPOT":
                        try
                        {
                            // Dictionary.Add throws on a pot id that is already present. The empty
                            // catch swallows that, so the first value stays and nothing is logged.
                            moveSidePotArray.Add(int.Parse(cmdArray[1]), Convert.ToInt32(cmdArray[2]));
                        }
                        catch (Exception)
                        {

                        }
                        break;
                    case "SIDEPOT":
                        // Side pots are inserted or overwritten by id. For example, "SIDEPOT,1,40"
                        // followed by "SIDEPOT,1,55" leaves 55 under key 1.
                        int id = int.Parse(cmdArray[1]);
                        float value = float.Parse(cmdArray[2]);
                        if (sidePotArray.ContainsKey(id))
                        {
                            sidePotArray[id] = value;
                        }
                        else
                        {
                            sidePotArray.Add(id, value);
                        }

                        break;
                    case "MESSAGECST":
                        string message = cmdArray[1];
                        // Toasts appear only while a game table is open and popups are not
                        // disabled. The MESSAGE and rebuy cases use the same gate.
                        if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
                        {
                            CustomToast.ShortMessage(message);
                        }
                        break;
                    case "MESSAGE":
                        string message2 = cmdArray[1];
                        if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
                        {
                            CustomToast.ShortMessage(message2);
                        }
                        break;
                    case "MAINCREDIT":
                        // Reads the limits and the credit from fields 2 to 4. Field 1 is not used.
                        ObjCreditData.Min_Limit = Convert.ToDouble(cmdArray[2]);
                        ObjCreditData.Max_Limit = Convert.ToDouble(cmdArray[3]);
                        ObjCreditData.Credit = Convert.ToDouble(cmdArray[4]);
                        break;
                    case "DEALERBTN":
                        //index 1 Email, index2 seatno,index3 hand, index4 table
                        if (PlayerDealerCoordinate.Count > 0)
                        {
                            // Unlike POSTSMALLBLIND, this command carries the dealer seat in field
                            // 1.
                            SetDealerChip(Convert.ToInt32(cmdArray[1]));
                        }
                        break;
                    case "EMOJI":
                        //$EMOJI,user,chatindex,hand,table,seatno
                        int seat = Convert.ToInt32(cmdArray[2]);
                        // Compares field 2 with field 4. When they are equal, the emoji goes to
                        // the player control for seat field 2. Otherwise PlayOtherPlayerEmoji
                        // handles the whole array.
                        if (seat == Convert.ToInt32(cmdArray[4]))//check my emoji because already playing from my side
                        {
                            objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", cmdArray);
                        }
                        else
                        {
                            // Emoji playback errors are logged under their own tag here, so they
                            // do not reach the generic command log at the outer catch.
                            try
                            {
                                PlayOtherPlayerEmoji(cmdArray);
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error GameTableHandVisualizer CMD EMOJI " + ex.Message.ToString() + ex.StackTrace);
                            }
                        }
                        break;
                    case "CLEARTABLE":
                        OnClearTableAction();
                        OnSetClearTableAction();
                        break;
                    case "THISHAND":
                        //seatpos 1 handnum
                        objGameTablesViewModel.HandNumber = Convert.ToInt32(cmdArray[1]);
                        HandNum = Convert.ToInt64(cmdArray[1]);
                        if (CurrentHandDeatials != null)
                            CurrentHandDeatials.HandNumber = HandNum;
                        break;
                    case "RAKE":
                        // The rake and the main pot are stored as plain values here. No display
                        // update is made in these two cases.
                        currentHandRake = Convert.ToDouble(cmdArray[1]);
                        break;
                    case "POTCHIP":
                        ObjMainPot = Convert.ToDouble(cmdArray[1]);
                        break;

                    case "POTAMT":
                        #region PotTest

                        // A field 5 value below 1 selects the net pot, field 1 minus field 3. For
                        // example, "POTAMT,120,_,20,_,0" gives 100, while a field 5 of 1 gives
                        // 120. In both branches, when more than one side pot is recorded,
                        // ObjMainPot takes the side pot at key 0 instead of the computed figure.
                        if (Convert.ToInt32(cmdArray[5]) < 1)
                        {
                            objGameTablesViewModel.PotValue = (float)(Convert.ToDouble(cmdArray[1]) - Convert.ToDouble(cmdArray[3]));
                            if (sidePotArray.Keys.Count > 1)
                            {
                                ObjMainPot = sidePotArray[0];
                            }
                            else
                            {
                                ObjMainPot = Convert.ToDouble(cmdArray[1]) - Convert.ToDouble(cmdArray[3]);
                            }
                        }
                        else
                        {
                            objGameTablesViewModel.PotValue = (float)Convert.ToDouble(cmdArray[1]);

                            if (sidePotArray.Keys.Count > 1)
                            {
                                ObjMainPot = sidePotArray[0];
                            }
                            else
                            {
                                ObjMainPot = Convert.ToDouble(cmdArray[1]);
                            }
                        }

                        #endregion
                        break;

                    case "WINNER": //$WINNER,handtype,wincard,seatpos,email,pot,First,playing card

                        #region #region pot calculation for WINNER

                        // Chips are gathered into the pot first. The pot then moves to the winner
                        // seat in field 3 after 800 ms. The delayed task is not awaited, so this
                        // handler returns before that move happens.
                        CollectAllChipsToPot();

                        Task.Delay(800).ContinueWith(v =>
                        {
                            MovePotToWinner(Convert.ToInt32(cmdArray[3]));
                        });


                        #endregion

                        break;

                    case "CRDCOMBINATION"://$CRDCOMBINATION,table id,0000~CardA~0001~CardB~1~CardC$
                        // Passes the whole array. Per the format comment, the card groups come
                        // after the table id and are separated by "~".
                        SetWinningCards(cmdArray);
                        break;

                    case "IS_BACK":
                        // IS_BACK and BACK1 are handled the same way. The seat is marked back, and
                        // when it is this user's seat the stand-up flag is cleared.
                        objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[1]), "PLAYERBACK", new string[] { "true" });
                        if (objGameTablesViewModel.MySeatNo == Convert.ToInt32(cmdArray[1]))
                        {
                            objGameTablesViewModel.isStandup = false;
                        }
                        break;
                    case "BACK1":
                        objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[1]), "PLAYERBACK", new string[] { "true" });
                        if (objGameTablesViewModel.MySeatNo == Convert.ToInt32(cmdArray[1]))
                        {
                            objGameTablesViewModel.isStandup = false;
                        }
                        break;

                    case "IS_SITOUT":
                        // Marks the seat as sitting out by sending "false". Unlike the back
                        // commands, it leaves isStandup unchanged.
                        objBaseGameTable?.NotifyPlayerControl(Convert.ToInt32(cmdArray[1]), "PLAYERBACK", new string[] { "false" });
                        break;

                    case "REBUYTHRESHOLDDONE":
                        if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
                        {
                            CustomToast.LongMessage("Rebuy will be done in next hand.");
                        }
                        break;

                    case "REBUYPERIODEXPIRED":
                        if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
                        {
                            CustomToast.LongMessage("Rebuy period is over.");
                        }
                        break;
                    case "REBUYCOUNT":
                        // Shows used over allowed, for example "REBUYCOUNT,2,3" displays "2/3".
                        objGameTablesViewModel.RebuyCount = $"{cmdArray[1]}/{cmdArray[2]}";
                        break;

                    case "REBUYPOPUP":
                        if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
                        {
                            CustomToast.ShortMessage(cmdArray[1]);
                        }
                        break;
                    case "REBUYFAILED":
                        if (ModCommon.IsGameTableOpen && !SettingsImplementationChanges.IsDisablePopup)
                        {
                            CustomToast.ShortMessage(cmdArray[1]);
                        }
                        break;
                    case "NEWTABLEID":
                        // CHANGETABLEID is broadcast only when the id actually changes, with old
                        // and new ids in "TourneyID-tableid" form. For example, tourney 7 moving
                        // from table 3 to 5 sends {"7-3","7-5"}. The id and the display name below
                        // are updated in either case.
                        if (objGameTablesViewModel.tableid != cmdArray[1])
                        {
                            string[] tables = { objGameTablesViewModel.TourneyID + "-" + objGameTablesViewModel.tableid, objGameTablesViewModel.TourneyID + "-" + cmdArray[1] };
                            MessagingCenter.Send((App)Application.Current, "CHANGETABLEID", tables);
                        }
                        objGameTablesViewModel.tableid = cmdArray[1];
                        objGameTablesViewModel.TableNameId = $"{objGameTablesViewModel.TourneyName} [{objGameTablesViewModel.TourneyID}-{objGameTablesViewModel.tableid}]";
                        // RefererID holds the tourney-prefixed id for tournaments and the bare
                        // table id otherwise.
                        if (IsTourney)
                        {
                            RefererID = Convert.ToString(objGameTablesViewModel.TourneyID + "-" + objGameTablesViewModel.tableid);
                        }
                        else
                        {
                            RefererID = Convert.ToString(objGameTablesViewModel.tableid);
                        }
                        break;
                    case "LEVEL"://$LEVEL,smallblind,bigblind,ante,hand,table
                        // Formats the blinds and ante, for example "LEVEL,50,100,10" becomes "50 /
                        // 100 (10)".
                        objGameTablesViewModel.Blinds = $"{cmdArray[1]} / {cmdArray[2]} ({cmdArray[3]})";
                        break;
                    case "TOURNAMENTFINISHED":
                        {
                            // If field 1 is missing, the winner name keeps its old value, but the
                            // timers below are still stopped.
                            try
                            {
                                objGameTablesViewModel.TourenyWinnerName = string.Format("{0}", cmdArray[1]);
                            }
                            catch (Exception ex)
                            {
                            }
                            // Both timers are stopped, disposed and set to null. A later
                            // STARTTOURNAMENT or LEVELTIME then builds a new timer through its
                            // null check.
                            if (TournamentStartTimer != null)
                            {
                                TournamentStartTimer.Stop();
                                TournamentStartTimer.Dispose();
                                TournamentStartTimer = null;
                            }

                            if (levelChangeTimer != null)
                            {
                                levelChangeTimer.Stop();
                                levelChangeTimer.Dispose();
                                levelChangeTimer = null;
                            }
                            objGameTablesViewModel.LevelTime = "Tournament finished";
                        }
                        break;
                    case "STARTTOURNAMENT":
                        {
                            // Starts a one-second countdown from 55 that ticks OnTourneyStart. A
                            // timer that already exists is reused instead of being recreated.
                            levelChangeCounter = 55;
                            if (null == TournamentStartTimer)
                                TournamentStartTimer = new System.Timers.Timer(1000);


                            TournamentStartTimer.Elapsed += OnTourneyStart;
                            TournamentStartTimer.Start();
                        }
                        break;
                    case "LEVELTIME":
                        {
                            // A level time ends the start countdown: that timer is discarded and
                            // the countdown text is cleared.
                            if (null != TournamentStartTimer)
                            {
                                TournamentStartTimer.Stop();
                                TournamentStartTimer.Dispose();
                                TournamentStartTimer = null;
                                objGameTablesViewModel.LevelTime = "";
                            }

                            objGameTablesViewModel.RunningLevelTime = cmdArray[1];
                            // int.Parse throws on text that is not an integer. By then
                            // RunningLevelTime has already taken field 1, and the exception is
                            // logged by the outer catch.
                            levelChangeCounter = int.Parse(cmdArray[1]);

                            // Any break handler is removed and the level handler is attached once,
                            // which keeps level ticks to one per second.
                            if (null == levelChangeTimer)
                            {
                                levelChangeTimer = new System.Timers.Timer(1000);
                                levelChangeTimer.Elapsed += OnTimedEvent;
                            }
                            levelChangeTimer.Elapsed -= OnTourneyBreak;
                            levelChangeTimer.Elapsed -= OnTimedEvent;
                            levelChangeTimer.Elapsed += OnTimedEvent;

                            levelChangeTimer?.Start();
                        }
                        break;
                    case "MOVEANTE":
                        {
                            // The ante amount from field 1 is written to the view-model pot, the
                            // main-pot chip and ObjMainPot before the chips are collected to the
                            // pot.
                            objGameTablesViewModel.PotValue = (float)Convert.ToDouble(cmdArray[1]);
                            MainPot.PlayerChipValue = (float)Convert.ToDouble(cmdArray[1]);
                            ObjMainPot = Convert.ToDouble(cmdArray[1]);
                            CollectAllChipsToPot();
                        }

                        break;
                    case "BREAKTIME":
                        // Pauses level ticks while the break count from field 1 is installed. The
                        // same timer is then restarted with the break handler.
                        if (levelChangeTimer != null)
                            levelChangeTimer.Stop();
                        tourneyCounter = Convert.ToInt32(cmdArray[1]);
                        if (levelChangeTimer == null)
                        {
                            levelChangeTimer = new System.Timers.Timer(1000);
                        }
                        // OnTourneyBreak replaces any level or earlier break handler, so only one
                        // handler fires on each tick.
                        levelChangeTimer.Elapsed -= OnTimedEvent;
                        levelChangeTimer.Elapsed -= OnTourneyBreak;
                        levelChangeTimer.Elapsed += OnTourneyBreak;
                        levelChangeTimer?.Start();
                        break;
                    case "GEOLOGOUT":
                        // Unlike the other toasts, this one is gated only on the table being open,
                        // so it ignores the popup-disable setting.
                        if (ModCommon.IsGameTableOpen)
                        {
                            CustomToast.ShortMessage("Players in close proximity cannot play at the same table");
                        }
                        break;
                    //optional commands to handle
                    case "NETWORKCOUNT"://$NETWORKCOUNT,userCount$
                        // These commands are recognised, but they change nothing on this page.
                        break;
                    case "VISIBLEICM"://$VISIBLEICM,hand,table$
                        break;
                    case "ICMAGREEDCOUNT"://$ICMAGREEDCOUNT,agree,total,visible,hand,table$
                        break;
                    case "FINALDEAL"://$FINALDEAL,userlist,table$
                        break;
                    case "TOURNAMENTPAYOUT"://$TOURNAMENTPAYOUT,name1:chips1:winamount1:rank1,name2:chips2:winamount2:rank2,hand,table$
                        break;
                    case "CLEARBREAK"://$CLEARBREAK,TourneyID-table$
                        break;
                }

            }
            catch (Exception ex)
            {
                // Logs the command name together with the exception, which identifies the case
                // that failed.
                ModCommon.TraceLog("Error GameTableHandVisualizer OnSetTableCommandeAction CMD = " + e.command + ex.Message.ToString() + ex.StackTrace);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Resets both rows of five board cards, TableCard and TableRITCard, to the clear image,
        /// sets the deal card to blank and runs the view model's clear action. If any step throws,
        /// the remaining steps are skipped and the error is logged.
        /// </summary>
        private void ClearTableOnDisconnect()
        {
            try
            {
                TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);

                TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);

                objGameTablesViewModel.TableDealCard = GameTableCard.BLANKIMAGE;
                objGameTablesViewModel.SetClearTableAction();
                
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer ClearTableOnDisconnect : " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Completes without changing anything. A failure is logged together with the command
        /// fields joined by commas.
        /// </summary>
        private async Task ObjGameTablesViewModel_UpdateGameTableMove(CmdEventArgs e)
        {
            try
            {

                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableHandVisualizer -  No Action buttons " + string.Join(",", e.objCommandDetails) + ex.Message.ToString() + ex.StackTrace);
            }

        }

        #endregion

        private void TabCardCommand(String TableID)
        {
            try
            {
                // The current App is the sender, so a subscriber receives "CardTabInfo" only if it
                // registered with the App sender type and the same message name.
                MessagingCenter.Send((App)Application.Current, "CardTabInfo", TableID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"GameTable - TabCardCommand{ex.Message}{ex.StackTrace}");
            }
        }
    }
}
