/*
 * Handles seat-level commands raised by the base game table for this table page, where each
 * CmdEventArgs carries a seat number, a command string and a string array of details. The handler
 * first forwards the command to objBaseGameTable, then switches on the command to update the hole
 * cards, sit-out and dealer state, the action and pre-play panels, the bottom menu, the muck
 * buttons and the chat box. Those panels are driven by sending HIDECONTROL, HIDEPREPLAY and
 * PREPLAY through NotifyPlayerControl on objBaseGameTableAction and
 * objBaseGameTablePrePlayeAction, always with seat 0. Each stage sits in its own try block that
 * logs through ModCommon.TraceLog, so no exception leaves the method and it always returns a
 * completed task.
 */
#region References
using System;
using System.Threading.Tasks;
using System.Timers;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using TelviVia.Views.Chat;
using TelviVia.Models;
using TelviVia.ViewModels.GameTables;
using TelviVia.Views.GameTables.SubViews;
using Xamarin.Forms;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using TelviVia.ViewModels;
#endregion

namespace TelviVia.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Runs synchronously and returns Task.CompletedTask, either at the end or early when a
        /// chat from a muted player is dropped, so a caller awaiting it continues at once. Commands
        /// not named in the switch are only forwarded to objBaseGameTable.
        /// </summary>
        private Task ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl(CmdEventArgs e)
        {
            try
            {
                try
                {
                    // The forward to objBaseGameTable comes first and has its own inner try, so a
                    // failure there is logged and the command switch below still runs. The
                    // null-conditional call skips forwarding when no base table is set.
                    objBaseGameTable?.NotifyPlayerControl(e.playerSeatNo, e.command, e.objCommandDetails);

                    switch (e.playerSeatNo)
                    {
                        case 1:
                            var name1 = Player1.OBJPlayerModel.PlayerName;
                            break;
                        case 2:
                            var name2 = Player2.OBJPlayerModel.PlayerName;
                            break;
                        case 3:
                            var name3 = Player3.OBJPlayerModel.PlayerName;
                            break;
                        case 4:
                            var name4 = Player4.OBJPlayerModel.PlayerName;
                            break;
                        case 5:
                            var name5 = Player5.OBJPlayerModel.PlayerName;
                            break;
                        case 6:
                            var name6 = Player6.OBJPlayerModel.PlayerName;
                            break;
                        case 7:
                            var name7 = Player7.OBJPlayerModel.PlayerName;
                            break;
                        case 8:
                            var name8 = Player8.OBJPlayerModel.PlayerName;
                            break;
                        case 9:
                            var name9 = Player9.OBJPlayerModel.PlayerName;
                            break;
                        case 10:
                            var name10 = Player10.OBJPlayerModel.PlayerName;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error GameTableNew -  OnSetToSinglePlayerAction " + ex.Message + ex.StackTrace);
                }
                try
                {
                    switch (e.command)
                    {
                        case "SETDETAILS":
                            // Credit form, card and sit-out handling apply only when the details
                            // describe the local user's own seat; the dealer flag further down is
                            // checked for every seat.
                            if (objGameTablesViewModel.MySeatNo == e.playerSeatNo)
                            {
                                // An open table credit form is closed automatically once the
                                // user's own seat details arrive.
                                if (ObjTableCreditForm != null && ObjTableCreditForm.IsPageOpen)
                                {
                                    ObjTableCreditForm.AutoCloseForm();
                                }

                                try
                                {
                                    // Detail index 7 holds the hole card numbers separated by
                                    // single spaces. Each is parsed with Convert.ToInt32, so a
                                    // non-numeric entry, including an empty one from two spaces in
                                    // a row, throws FormatException and jumps to the catch below,
                                    // leaving any cards already assigned in place.
                                    var CardValues = e.objCommandDetails[7].Split(' ');
                                    // The card display is skipped when the first value contains
                                    // "-1" but not "-2"; any other first value, including one that
                                    // contains "-2", falls through to parsing.
                                    if (CardValues[0].Contains("-1") && !CardValues[0].Contains("-2"))
                                    {
                                        //DO NOTHING
                                    }
                                    else
                                    {
                                        // The first two numbers fill PlayerCard1 and PlayerCard2;
                                        // the table-type flags below decide how many more are
                                        // read, so a string with fewer numbers than the table type
                                        // expects throws IndexOutOfRangeException and stops at the
                                        // catch.
                                        ObjPlayerCards.PlayerCard1 = ModCommon.GetMultiTabCard(Convert.ToInt32(CardValues[0]));
                                        ObjPlayerCards.PlayerCard2 = ModCommon.GetMultiTabCard(Convert.ToInt32(CardValues[1]));
                                        // Card 3 And 4 in Omaha and OmahaTourney, Card 5 in Omaha5, Card 6 in Omaha 6, Card 7 in PLO7
                                        if (IsOmahaTable || IsOmahaTourney || IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7)
                                        {
                                            ObjPlayerCards.PlayerCard3 = ModCommon.GetMultiTabCard(Convert.ToInt32(CardValues[2]));
                                            ObjPlayerCards.PlayerCard4 = ModCommon.GetMultiTabCard(Convert.ToInt32(CardValues[3]));

                                            // The five-card flag is tested on its own, before the
                                            // six/seven-card chain, so each flag adds only the
                                            // extra cards it needs on top of cards 3 and 4.
                                            if (IsOmahaTable5)
                                            {
                                                ObjPlayerCards.PlayerCard5 = ModCommon.GetMultiTabCard(Convert.ToInt32(CardValues[4]));
                                            }

                                            if (IsOmahaTable6)
                                            {
                                                ObjPlayerCards.PlayerCard5 = ModCommon.GetMultiTabCard(Convert.ToInt32(CardValues[4]));
                                                ObjPlayerCards.PlayerCard6 = ModCommon.GetMultiTabCard(Convert.ToInt32(CardValues[5]));
                                            }
                                            else if (IsOmahaTable7)
                                            {
                                                ObjPlayerCards.PlayerCard5 = ModCommon.GetMultiTabCard(Convert.ToInt32(CardValues[4]));
                                                ObjPlayerCards.PlayerCard6 = ModCommon.GetMultiTabCard(Convert.ToInt32(CardValues[5]));
                                                ObjPlayerCards.PlayerCard7 = ModCommon.GetMultiTabCard(Convert.ToInt32(CardValues[6]));

                                            }
                                        }

                                        // A new LastHandDetailsList is created for every own-seat
                                        // SETDETAILS, recording the user email as PlayerName and
                                        // the same card numbers converted with GetDeckCard instead
                                        // of GetMultiTabCard.
                                        this.CurrentHandDeatials = new LastHandDetailsList();
                                        this.CurrentHandDeatials.PlayerName = App.objMainUserViewModel.UserEmail;

                                        var objDeckCard = ModCommon.GetDeckCard(Convert.ToInt32(CardValues[0]));
                                        this.CurrentHandDeatials.MyCard1 = objDeckCard;

                                        var objDeckCard1 = ModCommon.GetDeckCard(Convert.ToInt32(CardValues[1]));
                                        // The second number goes to MyCard4, while the third and
                                        // fourth go to MyCard2 and MyCard3; for values "10 20 30
                                        // 40" this gives MyCard1 from 10, MyCard4 from 20, MyCard2
                                        // from 30 and MyCard3 from 40.
                                        this.CurrentHandDeatials.MyCard4 = objDeckCard1;

                                        if (IsOmahaTable || IsOmahaTourney || IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7)
                                        {
                                            var objDeckCard2 = ModCommon.GetDeckCard(Convert.ToInt32(CardValues[2]));
                                            this.CurrentHandDeatials.MyCard2 = objDeckCard2;
                                            var objDeckCard3 = ModCommon.GetDeckCard(Convert.ToInt32(CardValues[3]));
                                            this.CurrentHandDeatials.MyCard3 = objDeckCard3;
                                            if (IsOmahaTable5)
                                            {
                                                var objDeckCard4 = ModCommon.GetDeckCard(Convert.ToInt32(CardValues[4]));
                                                this.CurrentHandDeatials.MyCard5 = objDeckCard4;
                                            }

                                            if (IsOmahaTable6)
                                            {
                                                var objDeckCard5 = ModCommon.GetDeckCard(Convert.ToInt32(CardValues[4]));
                                                this.CurrentHandDeatials.MyCard5 = objDeckCard5;
                                                var objDeckCard6 = ModCommon.GetDeckCard(Convert.ToInt32(CardValues[5]));
                                                this.CurrentHandDeatials.MyCard6 = objDeckCard6;
                                            }
                                            else if (IsOmahaTable7)
                                            {
                                                var objDeckCard5 = ModCommon.GetDeckCard(Convert.ToInt32(CardValues[4]));
                                                this.CurrentHandDeatials.MyCard5 = objDeckCard5;
                                                var objDeckCard6 = ModCommon.GetDeckCard(Convert.ToInt32(CardValues[5]));
                                                this.CurrentHandDeatials.MyCard6 = objDeckCard6;

                                                var objDeckCard7 = ModCommon.GetDeckCard(Convert.ToInt32(CardValues[6]));
                                                this.CurrentHandDeatials.MyCard7 = objDeckCard7;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog("Error GameTable -  SETDETAILS " + ex.Message + ex.StackTrace);
                                }
                                try
                                {
                                    // Detail index 8 is read as the sit-out flag:
                                    // Convert.ToBoolean accepts "True" or "False" in any case,
                                    // returns false for a null string, and throws FormatException
                                    // for other text, which is logged. When true, the action
                                    // controls and bet bar are hidden, IsPlayerSitout is set and
                                    // the panel switches to IAMBACKPANEL.
                                    if (Convert.ToBoolean(e.objCommandDetails[8]))
                                    {
                                        objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                                        ShowHideBetBar(false);
                                        ActionControl.IsPlayerSitout = true;
                                        ActionControl.ControlPNLType = GameActionPanel.IAMBACKPANEL;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog("Error GameTable SETDETAILS " + ex.Message + ex.StackTrace);
                                }
                            }
                            // This check sits outside the own-seat block, so the dealer chip moves
                            // to whichever seat reports a true flag at detail index 5, even when
                            // card parsing above has failed.
                            try
                            {
                                if (Convert.ToBoolean(e.objCommandDetails[5]))
                                {
                                    SetDealerChip(e.playerSeatNo);
                                }
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error GameTable SETDETAILS " + ex.Message + ex.StackTrace);
                            }
                            break;

                        case "CALLOUT":


                            // CALLOUT closes the bottom menu only when it targets the user's own
                            // seat and the slide-up panel is visible.
                            if (objGameTablesViewModel.MySeatNo == e.playerSeatNo && slideUp.IsVisible)
                            {
                                ShowBottomMenuAnimation(false);
                            }
                            break;

                        case "SETMYASEATNUMBER":
                            HideActionControlButtons();
                            // When MySeatNo is positive, the reserve seat is reset to -1 before
                            // the settings popup handler runs with an empty string and 0; a seat
                            // number of 0 or below leaves both untouched, though the action
                            // buttons are still hidden.
                            if (objGameTablesViewModel.MySeatNo > 0)
                            {
                                objGameTablesViewModel.SeatNoForReserve = -1;
                                ObjTableSettingPopup_OnButtonClickEvent("", 0);
                            }
                            break;

                        case "MOVEPLAYERACTION":
                            try
                            {
                                // Cards are marked selected unless they are already in the
                                // HIGHTLIGHT state; the null check covers a table with no player
                                // cards object.
                                if (ObjPlayerCards != null && ObjPlayerCards.HighLightCard != GameTableCard.HIGHTLIGHT)
                                {
                                    ObjPlayerCards.IsSelected = true;
                                }
                                if (slideUp.IsVisible)
                                {
                                    ShowBottomMenuAnimation(false);
                                }
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error GameTable -  MOVEPLAYERACTION " + ex.Message + ex.StackTrace);
                            }
                            break;

                        case "HIDECARDSFOLD":
                            // Fold handling applies only to the user's own seat: IsActionTaken is
                            // set, both panels and the bet bar are hidden, and AddRemovePanGesture
                            // is called with true.
                            if (objGameTablesViewModel.MySeatNo == e.playerSeatNo)
                            {
                                IsActionTaken = true;
                                objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                                objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                                ShowHideBetBar(false);
                                AddRemovePanGesture(true);
                            }
                            break;

                        case "PREPLAY":

                            // Unlike HIDECARDSFOLD, PREPLAY is not filtered by seat. Both panels
                            // are hidden first, then the pre-play panel is sent a PREPLAY notice
                            // carrying detail indexes 2 and 3, so the new pre-play state replaces
                            // whatever was shown.
                            IsActionTaken = true;
                            objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                            objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                            objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "PREPLAY", new string[] { e.objCommandDetails[2], e.objCommandDetails[3] });
                            ShowHideBetBar(false);
                            break;

                        case "SHOWMUCK":
                            objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                            ShowHideBetBar(false);
                            HideActionControlButtons();
                            objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                            // Detail index 2 is stored in ShowMuckOtherUserName before
                            // ShowMuckButtons runs, after the action panel, bet bar, action
                            // buttons and pre-play panel have all been hidden.
                            ShowMuckOtherUserName = e.objCommandDetails[2];
                            ShowMuckButtons();
                            break;

                        case "CHAT":
                            try
                            {
                                try
                                {
                                    // A chat from a seat whose player id has a note marked
                                    // IsMutePlayer ends the whole handler at once. If looking up
                                    // the seat or note fails, the error is logged and the chat is
                                    // still shown.
                                    int userId = GetPlayerComponent(e.playerSeatNo).PlayerId;
                                    if (SettingsImplementationChanges.ObjPlayerNote.ContainsKey(userId) && SettingsImplementationChanges.ObjPlayerNote[userId].IsMutePlayer)
                                    {
                                        return Task.CompletedTask;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog("Error GameTable case CHAT: " + ex.Message + ex.StackTrace);
                                }

                                var objPlayerImage = "";
                                var objPlayerTitle = "";
                                // Detail index 1 is split on '>': the first part, trimmed, is
                                // compared with the user's email and the second part is the
                                // message text.
                                var chatlist = e.objCommandDetails[1].Split('>');
                                // For the user's own message, the trimmed email becomes the title
                                // and the image comes from the profile UriImageSource; other
                                // senders on seats above 0 use that player's display name and
                                // image URL, and anyone else keeps an empty title.
                                if (App.objMainUserViewModel.UserEmail == chatlist[0].ToString().Trim())
                                {
                                    objPlayerTitle = chatlist[0].ToString().Trim();
                                    objPlayerImage = (App.objMainUserViewModel.ProfileImageSource as UriImageSource)?.Uri?.ToString();
                                }
                                else if (e.playerSeatNo > 0)
                                {
                                    objPlayerTitle = GetPlayerComponent(e.playerSeatNo).PlayerDisplayName;
                                    objPlayerImage = GetPlayerComponent(e.playerSeatNo).PlayerImageURL;
                                }

                                // Any sender without an image, including a profile image that is
                                // not a UriImageSource, falls back to "Avatar_icon".
                                if (string.IsNullOrEmpty(objPlayerImage))
                                {
                                    objPlayerImage = "Avatar_icon";
                                }
                                // The literal sequence "//n" in the message becomes a real line
                                // break, so "hi//nthere" is shown on two lines.
                                var PlayerChatMsg = chatlist[1].ToString().Contains("//n") ? chatlist[1].ToString().Replace("//n", "\n") : chatlist[1].ToString();
                                var ReceivedChatValues = new[] { objPlayerTitle.ToString(), PlayerChatMsg.ToString(), objPlayerImage };

                                // ReceiveChat gets a three-item array in the order title, message,
                                // image.
                                ObjChatBox.ReceiveChat(ReceivedChatValues);
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error GAMETABLE CHAT " + ex.Message);
                            }
                            break;

                        case "MESSAGE":
                            try
                            {
                                // Detail index 1 is added to the chat box as text. If it contains
                                // one of the two wait notices, with ADDON checked before REBUY,
                                // the level-change timer is stopped when it exists and LevelTime
                                // is set to the matching notice.
                                if (e.objCommandDetails[1] != null)
                                {
                                    ObjChatBox.AddMessagesToChat(e.objCommandDetails[1].ToString());
                                    if (e.objCommandDetails[1].ToString().Contains("Wait for ADDON time to finish"))
                                    {
                                        if (levelChangeTimer != null)
                                        {
                                            levelChangeTimer.Stop();
                                        }
                                        objGameTablesViewModel.LevelTime = "Wait for ADDON time to finish.";
                                    }
                                    else if (e.objCommandDetails[1].ToString().Contains("Wait for REBUY time to finish"))
                                    {
                                        if (levelChangeTimer != null)
                                        {
                                            levelChangeTimer.Stop();
                                        }
                                        objGameTablesViewModel.LevelTime = "Wait for REBUY time to finish.";
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error CMD-MESSAGE " + ex.Message);
                            }
                            break;

                        case "CLEARSTANDUPNSITOUT":
                            // Reverses the sit-out state set in SETDETAILS: IsPlayerSitout is
                            // cleared, the panel type becomes HIDEPANEL, and both panels and the
                            // bet bar are hidden.
                            ActionControl.IsPlayerSitout = false;
                            ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                            objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                            objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                            ShowHideBetBar(false);
                            break;

                        case "SINGLEBOUNTYUPDATE":
                            // This command is only logged; no table state changes.
                            ModCommon.TraceLog("COMMAND RECIVIED SINGLEBOUNTYUPDATE = " + e.objCommandDetails);
                            break;
                    }

                }
                catch (Exception ex)
                {
                    // A failure inside any case is logged with the command name, so the exception
                    // does not reach the caller.
                    ModCommon.TraceLog("Error OnSetToSinglePlayerAction command = " + e.command + ", Msg = " + ex.Message + ", Stacktrace = " + ex.StackTrace + " ");
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl" + ex.Message + ex.StackTrace);
            }

            return Task.CompletedTask;
        }
    }
}
