/*
 * Runs the game table's event handlers, which share state through objGameTablesViewModel and
 * CurrentHandDeatials. The RIT deal runs in three rounds: three cards, then one, then one. Each
 * round animates the cards and records them in the hand details. A seat tap either reserves a seat
 * by sending a RESERVE command when the player has enough chips, or opens a profile popup. The
 * reserved seat number stored then blocks further seat taps and is later used by
 * OnOpenCustomCreditPopup. That method either sits the player at once with UNRESERVE and LOGIN, or
 * opens the credit popup. Every handler catches its own exceptions and logs them through
 * ModCommon.TraceLog, so failures never reach the caller.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TelviVia.UtilityClasses;
using Xamarin.Forms;
using TelviVia.Models;
using Rg.Plugins.Popup.Services;
using static System.DateTime;
using System.IO;
using Plugin.ShareFile;

namespace TelviVia.Views.GameTables
{
    public partial class GameTable : ContentPage
    {
        #region EVENTs

        #region RITV Card Animation
        /// <summary>
        /// Round 1 shows three RIT cards from card1..card3; rounds 2 and 3 each show one card,
        /// taken from card1 only. Any other round value only gathers the chips. There is no await
        /// inside, so the method finishes as soon as the animations are committed, not when they
        /// end.
        /// </summary>
        private async Task OpenRITCardAnimation(int round, int card1 = 0, int card2 = 0, int card3 = 0)
        {
            try
            {
                // Chips are gathered into the pot before any card appears, whatever the round
                // value.
                CollectAllChipsToPot();
                Animation CardAnimation = new Animation();
                switch (round)
                {
                    case 1:
                        OpenRITCardGroup1 = true;

                        // Each RIT slot is reset first and then given its dealt value only if its
                        // source equals BLANKIMAGE, so a slot that still shows some other image
                        // keeps it.
                        TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                        TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);

                        if (TableRITCard1.CardSource == GameTableCard.BLANKIMAGE)
                        {
                            TableRITCard1.SetTableCardValue(card1.ToString());
                        }
                        if (TableRITCard2.CardSource == GameTableCard.BLANKIMAGE)
                        {
                            TableRITCard2.SetTableCardValue(card2.ToString());
                        }
                        if (TableRITCard3.CardSource == GameTableCard.BLANKIMAGE)
                        {
                            TableRITCard3.SetTableCardValue(card3.ToString());
                        }
                        // Each main table card is moved up by 28 units scaled by DisplayScaleY and
                        // rounded. For example, a DisplayScaleY of 1.5 gives -42. The callback
                        // ignores v, so every tick sets that same final offset.
                        TableCard1.Animate("TableCard1Y", new Animation(v => TableCard1.TranslationY = Math.Round((App.DisplayScaleY * -28f)), 0, 1), 16, 300, Easing.CubicInOut);
                        TableCard2.Animate("TableCard2Y", new Animation(v => TableCard2.TranslationY = Math.Round((App.DisplayScaleY * -28f)), 0, 1), 16, 300, Easing.CubicInOut);
                        TableCard3.Animate("TableCard3Y", new Animation(v => TableCard3.TranslationY = Math.Round((App.DisplayScaleY * -28f)), 0, 1), 16, 300, Easing.CubicInOut);

                        // The loop builds three overlapping windows, one per card, within the 650
                        // ms animation. With i=1 the window is 0 to 0.45, with i=2 it is 0.15 to
                        // 0.75, and with i=3 it is 0.45 to 1.05, which is clamped to 1. Each card
                        // starts before the previous one finishes.
                        double Start = 0.0;
                        double End = 0.0;

                        for (int i = 1; i <= 3; i++)
                        {
                            Start = End;
                            End = End + 0.30;
                            var start = (Start) > 0 ? (Start - 0.15) : 0.0;
                            var end = ((End + 0.15) > 1 ? 1 : (End + 0.15));
                            CardAnimation.Add(start, end, RITCommunityCardAnimTask(i));
                        }

                        // A failure to play the sound is logged on its own, so the deal animation
                        // is still committed.
                        try
                        {
                            PlayGameTableSound("DealCCard");
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error GameTable OpenRITCardAnimation " + ex.Message.ToString() + ex.StackTrace);
                        }

                        CardAnimation.Commit(this, "DEALRITANIM", length: 650, easing: Easing.Linear);
                        // Count goes up once per round; round 3 sets it back to 1.
                        Count += 1;
                        // The dealt integers are turned into deck cards with GetDeckCard. They are
                        // kept only when a hand record exists; with no record the cards are shown
                        // but not stored.
                        if (CurrentHandDeatials != null)
                        {
                            CurrentHandDeatials.OpenRITCard1 = ModCommon.GetDeckCard(card1);
                            CurrentHandDeatials.OpenRITCard2 = ModCommon.GetDeckCard(card2);
                            CurrentHandDeatials.OpenRITCard3 = ModCommon.GetDeckCard(card3);
                        }
                        break;
                    case 2:
                        // Round 2 sets the second group flag and deals the fourth RIT card. Its
                        // single child animation fills the whole 300 ms.
                        OpenRITCardGroup2 = true;

                        TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                        if (TableRITCard4.CardSource == GameTableCard.BLANKIMAGE)
                        {
                            TableRITCard4.SetTableCardValue(card1.ToString());
                        }
                        TableCard4.Animate("TableCard4Y", new Animation(v => TableCard4.TranslationY = Math.Round((App.DisplayScaleY * -28f)), 0, 1), 16, 300, Easing.CubicInOut);
                        CardAnimation.Add(0, 1, RITCommunityCardAnimTask(4));
                        #region DEAL SOUND
                        try
                        {
                            PlayGameTableSound("DealCCard");
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error GameTable case 2  PlayGameTableSound " + ex.Message.ToString() + ex.StackTrace);
                        }
                        #endregion
                        CardAnimation.Commit(this, "DEALRITANIM4", length: 300, easing: Easing.Linear);
                        Count += 1;
                        if (CurrentHandDeatials != null)
                        {
                            CurrentHandDeatials.OpenRITCard4 = ModCommon.GetDeckCard(card1);
                        }
                        break;
                    // Round 3 sets no group flag of its own. It ends the RIT deal by putting Count
                    // back to 1 and clearing both group flags, ready for the next round 1.
                    case 3:
                        TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                        if (TableRITCard5.CardSource == GameTableCard.BLANKIMAGE)
                        {
                            TableRITCard5.SetTableCardValue(card1.ToString());
                        }
                        TableCard5.Animate("TableCard5Y", new Animation(v => TableCard5.TranslationY = Math.Round((App.DisplayScaleY * -28f)), 0, 1), 16, 300, Easing.CubicInOut);
                        CardAnimation.Add(0, 1, RITCommunityCardAnimTask(5));
                        #region DEAL SOUND
                        try
                        {
                            PlayGameTableSound("DealCCard");
                        }
                        catch (Exception ex)
                        {
                            ModCommon.TraceLog("Error  case 3: PlayGameTableSound - DealCCard " + ex.Message.ToString() + ex.StackTrace);
                        }
                        #endregion
                        CardAnimation.Commit(this, "DEALRITANIM5", length: 300, easing: Easing.Linear);
                        Count += 1;
                        // The increment just above is overwritten here, so Count is always 1 after
                        // round 3.
                        Count = 1;
                        OpenRITCardGroup1 = false;
                        OpenRITCardGroup2 = false;
                        if (CurrentHandDeatials != null)
                        {
                            CurrentHandDeatials.OpenRITCard5 = ModCommon.GetDeckCard(card1);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OpenRITCardAnimation " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion

        #region PlayerControl

        /// <summary>
        /// The handler is async void with no await inside, so the caller never waits for it. While
        /// a reservation is pending (SeatNoForReserve &gt; 0), every seat tap is ignored.
        /// </summary>
        private async void PlayerControl_OnSeatHereClicked(string ActionType, int SeatNo)
        {
            try
            {
                #region SEATONTABLE SEATTOMAKE

                if (objGameTablesViewModel.SeatNoForReserve > 0)
                {
                    return;
                }

                // Reserving is allowed only when the player is not seated (MySeatNo < 0) or has
                // stood up. A MySeatNo of 0 without standing up matches no seated branch. It falls
                // through to the "already on table" toast, unless the table is a tourney.
                if (objGameTablesViewModel.MySeatNo < 0 || objGameTablesViewModel.isStandup)
                {
                    if (ActionType == "SEATONTABLE" && IsTourney == false)
                    {
                        // MoneyType "R" checks real chips; any other value checks play chips. For
                        // example, a Min_Limit of "200" with 150 chips shows the toast and
                        // reserves nothing.
                        var AvailablePlayerChips = objGameTablesViewModel.MoneyType == "R" ? App.objMainUserViewModel.PlayerChip : App.objMainUserViewModel.PlayerPlayChip;
                        if (AvailablePlayerChips >= Convert.ToDouble(objGameTablesViewModel.Min_Limit))
                        {
                            try
                            {
                                // The seat is stored before the send and whether or not
                                // SendCommand exists. From then on, further taps are blocked by
                                // the early return above.
                                objGameTablesViewModel.SeatNoForReserve = SeatNo;
                                if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                                {
                                    // RESERVE is sent as one tab-separated line ending in a
                                    // newline. Its fields are: email, seat, game id, table id, a
                                    // literal "0", money type, min stake, max stake and Min_Limit.
                                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("RESERVE" + "\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\n", App.objMainUserViewModel.UserEmail, SeatNo, objGameTablesViewModel.GameID, objGameTablesViewModel.tableid, "0", objGameTablesViewModel.MoneyType, objGameTablesViewModel.MinStake, objGameTablesViewModel.MaxStake, objGameTablesViewModel.Min_Limit));
                                }
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog(string.Format("ERROR CMD CUSTOMCREDIT : {0} STACK STRACE : {1} ", ex.Message, ex.StackTrace));
                            }
                        }
                        else
                        {
                            CustomToast.ShortMessage("Not enough Chips.");
                        }
                    }
                }
                else if (objGameTablesViewModel.MySeatNo > 0 && ActionType == "EMOJIBOX")
                {
                    // Tapping another player's seat opens that player's profile popup; tapping
                    // your own seat opens your profile, with emoji and time bank counts.
                    if (objGameTablesViewModel.MySeatNo != SeatNo)
                    {

                        if (ModCommon.IsGameTableOpen)
                        {
                            // IsPageOpen is set before PushAsync, so a second tap cannot push the
                            // same popup twice; the popup is expected to clear it. PushAsync is
                            // not awaited.
                            if (!ObjShowOtherProfileData.IsPageOpen)
                            {
                                var playerName = GetPlayerComponent(SeatNo).PlayerDisplayName;
                                var playerId = GetPlayerComponent(SeatNo).PlayerId;
                                ObjShowOtherProfileData.IsPageOpen = true;
                                ObjShowOtherProfileData.objEmoji = SeatNo;
                                ObjShowOtherProfileData.PlayerID = playerId;
                                ObjShowOtherProfileData.PlayerName = playerName;
                                ObjShowOtherProfileData.SeatNo = SeatNo;
                                ObjShowOtherProfileData.ProfileURL = GetPlayerComponent(SeatNo).PlayerImageURL;
                                PopupNavigation.Instance.PushAsync(ObjShowOtherProfileData, true);
                            }
                        }
                    }
                    else if (objGameTablesViewModel.MySeatNo == SeatNo)
                    {
                        if (ModCommon.IsGameTableOpen)
                        {
                            if (!ObjShowOwnProfileData.IsPageOpen)
                            {
                                var playerName = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerDisplayName;
                                var playerId = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerId;
                                var PlayerEmojiCount = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerEmojiCount;
                                var playerTimeBankCount = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerTimeBankCount;
                                ObjShowOwnProfileData.IsPageOpen = true;
                                ObjShowOwnProfileData.objEmoji = SeatNo;
                                ObjShowOwnProfileData.PlayerID = playerId;
                                ObjShowOwnProfileData.PlayerName = playerName;
                                ObjShowOwnProfileData.EmojiLeft = PlayerEmojiCount;
                                ObjShowOwnProfileData.TimeBankLeft = playerTimeBankCount;
                                PopupNavigation.Instance.PushAsync(ObjShowOwnProfileData, true);
                            }
                        }
                    }
                }
                else if (!IsTourney)
                {
                    CustomToast.ShortMessage("You are already on table");
                }

                #endregion
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerControl_OnSeatHereClicked " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        #endregion

        #region OPEN CUSTOM CREDIT POPUP
        /// <summary>
        /// The DefaultCreditSit setting decides the buy-in. With SITMINILIMIT the player sits at
        /// once with Min_Limit; with SITMAXLIMIT, with Max_Limit. Any other value, or a null
        /// SendCommand, opens the manual credit popup instead. SeatNoForReserve must already hold
        /// the reserved seat.
        /// </summary>
        private async Task OnOpenCustomCreditPopup()
        {

            try
            {
                if (TelviVia.UtilityClasses.SettingsImplementationChanges.DefaultCreditSit == "SITMINILIMIT" && objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                {
                    // The reservation is released with UNRESERVE before the LOGIN for the same
                    // seat is sent. LOGIN carries the chosen limit in both its fifth and last
                    // fields.
                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("UNRESERVE" + "\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.SeatNoForReserve));
                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("LOGIN" + "\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.SeatNoForReserve, objGameTablesViewModel.GameID, objGameTablesViewModel.tableid, objGameTablesViewModel.Min_Limit, objGameTablesViewModel.MoneyType, objGameTablesViewModel.MinStake, objGameTablesViewModel.MaxStake, objGameTablesViewModel.Min_Limit));
                }
                else if (TelviVia.UtilityClasses.SettingsImplementationChanges.DefaultCreditSit == "SITMAXLIMIT" && objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                {
                    // The same sequence as above, but Max_Limit is used as the amount in both
                    // LOGIN fields.
                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("UNRESERVE" + "\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.SeatNoForReserve));
                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("LOGIN" + "\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.SeatNoForReserve, objGameTablesViewModel.GameID, objGameTablesViewModel.tableid, objGameTablesViewModel.Max_Limit, objGameTablesViewModel.MoneyType, objGameTablesViewModel.MinStake, objGameTablesViewModel.MaxStake, objGameTablesViewModel.Max_Limit));
                }
                else
                {
                    CreditPopupManually = false;
                    // The popup limits are read from objTable, not from the view model. Credit is
                    // the real or play chip balance, chosen by MoneyType as in the seat handler,
                    // and no chips are counted as already on the table.
                    ObjCreditData.Min_Limit = Convert.ToDouble(objTable.Min_Limit);
                    ObjCreditData.Max_Limit = Convert.ToDouble(objTable.Max_Limit);

                    ObjCreditData.Credit = (objGameTablesViewModel.MoneyType == "R" ? App.objMainUserViewModel.PlayerChip : App.objMainUserViewModel.PlayerPlayChip);
                    ObjCreditData.IsManually = CreditPopupManually;
                    ObjCreditData.TableCredit = 0;
                    ObjCreditData.SeatNo = objGameTablesViewModel.SeatNoForReserve;
                    ObjCreditData.BigBlind = objGameTablesViewModel.BigBlind;
                    OpenCreditPopup(ObjCreditData, true, 30);

                    // After the popup opens, the reserved seat is marked through
                    // OnMarkReserveAction, with the seat number passed as a one-element string
                    // array.
                    OnMarkReserveAction(new string[] { objGameTablesViewModel.SeatNoForReserve.ToString() });
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnOpenCustomCreditPopup1 " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        #endregion

        #region SETALLPLAYERACTION
        /// <summary>
        /// The action string is forwarded to NotifyPlayerControl with 0 and a one-element array
        /// holding an empty string. When objBaseGameTable is null, nothing happens and nothing is
        /// logged.
        /// </summary>
        public async void OnSetAllPlayerAction(string obj)
        {
            try
            {
                objBaseGameTable?.NotifyPlayerControl(0, obj, new string[] { "" });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable -  OnSetAllPlayerAction " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion

        #region Run Card animation
        /// <summary>
        /// No animation is started here: the method records the player's own cards from cardArry
        /// into CurrentHandDeatials. Index 0 is never read. A value of -1 or -2 at index 1 skips
        /// everything. Index 1 maps to MyCard1, index 2 to MyCard4, indexes 3 and 4 to MyCard2 and
        /// MyCard3, and indexes 5 to 7 to MyCard5 to MyCard7.
        /// </summary>
        private async Task RunCardAniation(string[] cardArry)
        {
            try
            {
                // For example, a Hold'em array {x, 12, 40} sets only MyCard1 and MyCard4. A
                // seven-card Omaha table needs at least eight entries. A shorter array throws
                // after the earlier cards are stored; the error is caught and logged, and those
                // cards stay set.
                if (Convert.ToInt32(cardArry[1]) != -1 && Convert.ToInt32(cardArry[1]) != -2)
                {
                    // Both the hand number and the player's email are written before any card. A
                    // null CurrentHandDeatials throws here and is only logged.
                    CurrentHandDeatials.HandNumber = HandNum;
                    CurrentHandDeatials.PlayerName = App.objMainUserViewModel.UserEmail;
                    CurrentHandDeatials.MyCard1 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[1]));
                    CurrentHandDeatials.MyCard4 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[2]));
                    if (IsOmahaTable || IsOmahaTourney || IsOmahaTable5 || IsOmahaTable6 || IsOmahaTable7)
                    {
                        CurrentHandDeatials.MyCard2 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[3]));
                        CurrentHandDeatials.MyCard3 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[4]));
                        // MyCard5 is read for five-, six- and seven-card Omaha; six and seven
                        // cards also read index 6, and seven cards also read index 7.
                        if (IsOmahaTable5)
                        {
                            CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[5]));
                        }
                        if (IsOmahaTable6)
                        {
                            CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[5]));
                            CurrentHandDeatials.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[6]));
                        }
                        else if (IsOmahaTable7)
                        {
                            CurrentHandDeatials.MyCard5 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[5]));
                            CurrentHandDeatials.MyCard6 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[6]));
                            CurrentHandDeatials.MyCard7 = ModCommon.GetDeckCard(Convert.ToInt32(cardArry[7]));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error RunCardAniation (inner) " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion
        #endregion
    }
}
