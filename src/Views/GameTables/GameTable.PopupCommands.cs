/*
 * Turns popup choices on a game table page into socket commands and drives two pieces of table
 * display: the five community cards and emoji movers. All_PopupCommand switches on the first
 * element of a string array. Each case builds tab-separated, newline-terminated text and sends it
 * through the table view model's socket client, and credit requests also go through the main user
 * view model's client. DrawCommunityCards1 fills each blank card slot and records the card on the
 * current hand details. PayTableEmojisAnimateOtherSeatNo picks one of five emoji mover views by a
 * seat key, slides it to the sender's position, then notifies that seat's player control on the
 * main thread. Errors are written to ModCommon.TraceLog or dropped, so no caller sees an exception
 * from these methods.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using TelviVia.Models;
using System.Windows;
using System.Timers;
using TelviVia.UtilityClasses;
using TelviVia;
using Rg.Plugins.Popup.Services;
using Microsoft.CSharp.RuntimeBinder;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;

namespace TelviVia.Views.GameTables
{
    public partial class GameTable : ContentPage
    {
        #region Internal Methods        
        /// <summary>
        /// Dispatches on objCommandParameter[0]; an unknown key sends nothing and changes nothing.
        /// The other indexes mean different things per case (CREDIT reads index 2, EMOJI reads 1 to
        /// 3, SEATONTABLE reads 2 and 3). An array too short for the case it selects throws
        /// IndexOutOfRangeException, which the outer catch logs, so no command is sent for that
        /// call.
        /// </summary>
        public async Task All_PopupCommand(string[] objCommandParameter)
        {
            try
            {
                switch (objCommandParameter[0])
                {
                    case "ICMACCEPT":
                        // string.Format has no placeholders here, so the literal
                        // "ICMACCEPT\ttrue\n" is sent unchanged.
                        this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("ICMACCEPT\ttrue\n"));
                        break;
                    case "ICMDECLINED":
                        // One Execute call carries two commands, ICMDECLINED and ICM, both with
                        // false, split by the embedded newline. The slideUp flag is then reset
                        // inside its own try, so a failure there is logged with its own message
                        // and does not reach the outer catch.
                        this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("ICMDECLINED\tfalse\nICM\tfalse\n"));
                        try
                        {
                            if (this.slideUp != null)
                            {
                                slideUp.IsReadyToDeal = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            TelviVia.UtilityClasses.ModCommon.TraceLog(string.Format("ERROR ICMDECLINED MESSAGE : {0} STACK STRACE : {1} ", ex.Message, ex.StackTrace));
                        }
                        break;
                    // Example: with email "user", objCommandParameter[2] "500" and tableid 12, the
                    // text is "RELOADCREDIT\tuser\t500\t12\nBACK\tuser\t12\n", because
                    // placeholders {0} and {2} are used twice.
                    case "CREDIT":
                        // The null check guards only the table-level send; the CREDITINFO request
                        // below goes through the main user client either way.
                        if (this.objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("RELOADCREDIT\t{0}\t{1}\t{2}\nBACK\t{0}\t{2}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[2], objTable.tableid));
                        }
                        // Asks the main user connection for credit info after the reload request,
                        // so the credit shown can refresh even when the table client had no
                        // SendCommand.
                        App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                        break;
                    case "EMOJI":
                        // With emoticons disabled, only a toast is shown and nothing is sent.
                        if (!SettingsImplementationChanges.DisableEmoticons)
                        {
                            // An emoji tagged ISOWNEMOJI in index 3 is sent without checking or
                            // restarting the throttle timer.
                            if (objCommandParameter[3] == "ISOWNEMOJI")
                            {
                                if (this.objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                                    this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("EMOJI\t{0}\t{1}\t{2}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[1], objCommandParameter[2]));
                            }
                            else
                            {
                                // Other emojis are sent only after the previous timer has ended.
                                // StartEmojiTimer then blocks the next one, and it runs even when
                                // SendCommand is null and nothing was sent.
                                if (objGameTablesViewModel.IsEmojiTimerEnds)
                                {
                                    if (this.objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                                        this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("EMOJI\t{0}\t{1}\t{2}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[1], objCommandParameter[2]));
                                    objGameTablesViewModel.StartEmojiTimer();
                                }
                                else
                                {
                                    TelviVia.UtilityClasses.CustomToast.ShortMessage("Please wait...!\nEmoji can not send so frequently");
                                }
                            }
                        }
                        else
                        {
                            TelviVia.UtilityClasses.CustomToast.ShortMessage("Emoticons Disable.");
                        }
                        break;
                    case "ADDON":
                        {

                            // ADDON always sends the fixed reply "ADDONCHIPS\tY\n"; no parameters
                            // are read.
                            this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute("ADDONCHIPS\tY\n");
                        }
                        break;
                    // REBUYBREAK and REBUYBREAK1 send the same text, ending in 1.
                    case "REBUYBREAK":
                        {
                            this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute("REBUYOK\tY\t1\n");
                        }
                        break;
                    case "REBUYBREAK1":
                        {

                            this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute("REBUYOK\tY\t1\n");
                        }
                        break;
                    case "REBUYBREAK2":
                        {
                            // Same reply as the two cases above, except the last field is 2.
                            this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute("REBUYOK\tY\t2\n");
                        }
                        break;
                    case "AUTHORISEPLAYER":
                        {
                            // Forwards indexes 1 to 3 unchanged, so the caller must supply at
                            // least four elements.
                            this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("AUTHORISEPLAYER\t{0}\t{1}\t{2}\n", objCommandParameter[1], objCommandParameter[2], objCommandParameter[3]));
                        }
                        break;
                    case "AUTHORISETABLE":
                        {
                            // Forwards index 1 only.
                            this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("AUTHORISETABLE\t{0}\n", objCommandParameter[1]));
                        }
                        break;

                    case "FOLD":
                        // FOLD sends the user's email, the view model's tableid and a literal 0.
                        // It then hides the action controls, the bet bar and the pre-play
                        // controls, in that order, after the command has been handed off.
                        this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(String.Format("FOLD\t{0}\t{1}\t{2}\n", App.objMainUserViewModel.UserEmail, this.objGameTablesViewModel.tableid, 0));
                        if (this.objBaseGameTableAction != null)
                        {
                            this.objBaseGameTableAction.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                        }
                        ShowHideBetBar(false);
                        if (this.objBaseGameTablePrePlayeAction != null)
                        {
                            this.objBaseGameTablePrePlayeAction.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                        }
                        break;
                    case "CHECK":
                        {
                            // CHECK takes both fields from the popup parameters (indexes 1 and 2),
                            // not from the user and view model as FOLD does. It hides the action
                            // controls and bet bar but leaves the pre-play controls alone.
                            this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CHECK\t{0}\t{1}\n", objCommandParameter[1], objCommandParameter[2]));
                            if (this.objBaseGameTableAction != null)
                            {
                                this.objBaseGameTableAction.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                            }
                            ShowHideBetBar(false);
                        }
                        break;
                    case "AUTOMUCK":
                        // Index 1 carries the auto-muck value, sent after the user's email.
                        this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("AUTOMUCK\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[1]));
                        break;
                    case "SEATONTABLE":
                        {
                            // Every step of taking a seat shares this try. If a later step throws,
                            // for example reading ObjTableSettingPopup, the commands already sent
                            // stay sent and the error is only logged.
                            try
                            {
                                if (this.objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                                {
                                    // Sends in a fixed order: release the reservation on seat
                                    // objCommandParameter[3], LOGIN to that seat with
                                    // objCommandParameter[2] and the table's game, money and stake
                                    // values, then switch on auto blind posting and send the
                                    // auto-muck setting taken from the table settings popup.
                                    this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("UNRESERVE\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[3]));
                                    this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("LOGIN\t{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[3], this.objGameTablesViewModel.GameID, this.objGameTablesViewModel.tableid, objCommandParameter[2], this.objGameTablesViewModel.MoneyType, this.objGameTablesViewModel.MinStake, this.objGameTablesViewModel.MaxStake, this.objGameTablesViewModel.Min_Limit));
                                    this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("AUTOPOSTBLINDON\t{0}\nAUTOMUCK\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, this.ObjTableSettingPopup.AUTOMUCK.ToString()));
                                }
                                // The credit refresh goes through the main user client and runs
                                // even when the table client's SendCommand is null.
                                App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog(string.Format("ERROR CMD SEATONTABLE : {0} STACK STRACE : {1} ", ex.Message, ex.StackTrace));
                            }
                        }
                        break;
                    case "CLOSECREDITPOPUP":
                        {
                            // Releases the reserved seat (index 2) only while the player has no
                            // seat number above zero. A seated player closing the credit popup
                            // sends nothing.
                            if (this.objGameTablesViewModel.MySeatNo <= 0)
                            {
                                if (this.objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                                {
                                    this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("UNRESERVE\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objCommandParameter[2]));
                                }
                            }
                            break;
                        }
                    // EXITTABLE and CLOSETABLE take the same path, OnExitTable(true).
                    case "EXITTABLE":
                        OnExitTable(true);
                        break;
                    case "CLOSETABLE":
                        OnExitTable(true);
                        break;
                    case "DEPOSIT":
                        // Pushes the cashier only when the top modal page is not already a
                        // CashierHomePage, so repeated deposit taps don't stack copies. The Count
                        // check comes first because Last() throws on an empty stack.
                        if (this.Navigation.ModalStack.Count == 0 || this.Navigation.ModalStack.Last().GetType() != typeof(Views.Cashier.CashierHomePage))
                        {
                            await this.Navigation.PushModalAsync(new Views.Cashier.CashierHomePage("DEPOSIT"));
                        }
                        break;



                }


            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog(string.Format("ERROR AT All_PopupCommand MESSAGE : {0} STACK STRACE : {1} ", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Contains no await, so the body runs to completion on the calling thread, and the
        /// try/catch sees every exception from it. The menu is hidden only when visible, and the
        /// action control's sit-out state is passed along.
        /// </summary>
        public async void CloseMenuControlAsync()
        {
            try
            {
                if (this.PlayerMenuControl.IsVisible)
                {
                    this.PlayerMenuControl.ShowHideMenuControl(false, this.ActionControl.IsPlayerSitout);
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable - CloseMenuControl" + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Five independent checks, one per slot. A slot is filled only while it still shows
        /// BLANKIMAGE, no round command is in progress, its card value is not -1, and the matching
        /// TableCard0N view is not running its TABLECARDN animation. Already revealed cards are
        /// therefore never overwritten. There is no await, so the returned task is complete when
        /// the method returns.
        /// </summary>
        public async Task DrawCommunityCards1(int card1, int card2, int card3, int card4, int card5)
        {
            try
            {
                // Example: on a blank board, a call with (10, 20, 30, -1, -1) fills slots 1 to 3,
                // clears IsPreFlopTable and sets OpenCardGroup1. A later call with (10, 20, 30,
                // 40, -1) skips slots 1 to 3 because they are no longer blank and fills only slot
                // 4.
                if (TableCard1.CardSource == GameTableCard.BLANKIMAGE && this.isRoundCommand == false && card1 != -1 && !TableCard01.AnimationIsRunning("TABLECARD1"))
                {
                    // Setting CLEARIMAGE before the real value makes the card view leave its blank
                    // state first; all five slots use the same two-step order.
                    TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard1.SetCardValue(card1.ToString());
                    // Only the first slot clears the pre-flop flag, so the flag stays set until
                    // card 1 is shown.
                    this.objGameTablesViewModel.IsPreFlopTable = false;
                    this.OpenCardGroup1 = true;
                    if (this.CurrentHandDeatials != null)
                    {
                        // The hand record stores the card converted by ModCommon.GetDeckCard, not
                        // the raw integer. It is skipped when no hand details object exists.
                        this.CurrentHandDeatials.OpenCard1 = TelviVia.UtilityClasses.ModCommon.GetDeckCard(card1);
                    }
                }
                if (TableCard2.CardSource == GameTableCard.BLANKIMAGE && this.isRoundCommand == false && card2 != -1 && !TableCard02.AnimationIsRunning("TABLECARD2"))
                {

                    TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard2.SetCardValue(card2.ToString());
                    this.OpenCardGroup1 = true;
                    if (this.CurrentHandDeatials != null)
                    {
                        this.CurrentHandDeatials.OpenCard2 = TelviVia.UtilityClasses.ModCommon.GetDeckCard(card2);
                    }
                }
                if (TableCard3.CardSource == GameTableCard.BLANKIMAGE && this.isRoundCommand == false && card3 != -1 && !TableCard03.AnimationIsRunning("TABLECARD3"))
                {
                    TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard3.SetCardValue(card3.ToString());
                    this.OpenCardGroup1 = true;
                    if (this.CurrentHandDeatials != null)
                    {
                        this.CurrentHandDeatials.OpenCard3 = TelviVia.UtilityClasses.ModCommon.GetDeckCard(card3);
                    }
                }
                if (TableCard4.CardSource == GameTableCard.BLANKIMAGE && this.isRoundCommand == false && card4 != -1 && !TableCard04.AnimationIsRunning("TABLECARD4"))
                {

                    TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard4.SetCardValue(card4.ToString());
                    // The fourth card sets OpenCardGroup2, while slots 1 to 3 set OpenCardGroup1.
                    this.OpenCardGroup2 = true;
                    if (this.CurrentHandDeatials != null)
                    {
                        this.CurrentHandDeatials.OpenCard4 = TelviVia.UtilityClasses.ModCommon.GetDeckCard(card4);
                    }

                }
                if (TableCard5.CardSource == GameTableCard.BLANKIMAGE && this.isRoundCommand == false && card5 != -1 && !TableCard05.AnimationIsRunning("TABLECARD5"))
                {

                    TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableCard5.SetCardValue(card5.ToString());
                    // The fifth card clears both group flags, the only place in this method where
                    // they go back to false.
                    this.OpenCardGroup1 = false;
                    this.OpenCardGroup2 = false;
                    if (this.CurrentHandDeatials != null)
                    {
                        this.CurrentHandDeatials.OpenCard5 = TelviVia.UtilityClasses.ModCommon.GetDeckCard(card5);
                    }

                }

            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error DrawCommunityCards1 " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #endregion

        /// <summary>
        /// objSenderLocation must be a PlayerChipCoOrdinates; a failed cast or a short cmdArray
        /// throws into the empty outer catch and nothing animates. cmdArray[1] is the seat key that
        /// picks a mover, and cmdArray[2] is the seat number passed to the player control.
        /// </summary>
        public void PayTableEmojisAnimateOtherSeatNo(object objSenderLocation, string[] cmdArray)
        {
            try
            {
                PlayerChipCoOrdinates SenderLocation = (PlayerChipCoOrdinates)objSenderLocation;
                switch (cmdArray[1])
                {
                    // Seat keys "5" to "9" map to EmojiMover6 to EmojiMover10 and to the matching
                    // EmojiMoverSrc6 to EmojiMoverSrc10 properties.
                    case "5":
                        {
                            // The mover is reset to its own origin first, so every emoji starts
                            // from the same point. It then fades out and moves to the sender's
                            // position, both over 250 ms.
                            EmojiMover6.TranslationY = 0;
                            EmojiMover6.TranslationX = 0;
                            EmojiMover6.FadeTo(0, 250);
                            // TranslateTo's task may continue off the UI thread, so the rest of
                            // the work is posted to the main thread through
                            // Device.BeginInvokeOnMainThread.
                            EmojiMover6.TranslateTo(SenderLocation.X, SenderLocation.Y, 250).ContinueWith((Task t) => Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    // Runs a 1 ms animation that sets TranslationX from 0 to 1
                                    // under this mover's own handle name.
                                    EmojiMover6.Animate("EMOJIMOVERANIM66", new Animation(x => EmojiMover6.TranslationX = x, 0, 1), 1, 1);
                                    // The mover's image is set to blank before the seat is
                                    // notified, so the mover no longer shows the emoji once the
                                    // player control receives it.
                                    this.objGameTablesViewModel.EmojiMoverSrc6 = GameTableCard.BLANKIMAGE;
                                    if (this.objBaseGameTable != null)
                                    {
                                        // Convert.ToInt32 throws on a non-numeric seat. The empty
                                        // catch below then drops the notification and skips the
                                        // last animation without logging anything.
                                        this.objBaseGameTable.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", (cmdArray));
                                    }
                                    EmojiMover6.Animate("EMOJIMOVERTRANLATERE6", new Animation(v => EmojiMover6.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                        }
                        break;
                    // Same steps as seat key "5", applied to EmojiMover7 and EmojiMoverSrc7.
                    case "6":
                        {
                            EmojiMover7.TranslationY = 0;
                            EmojiMover7.TranslationX = 0;
                            EmojiMover7.FadeTo(0, 250);
                            EmojiMover7.TranslateTo(SenderLocation.X, SenderLocation.Y, 250).ContinueWith((Task t) => Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    EmojiMover7.Animate("EMOJIMOVERANIM77", new Animation(x => EmojiMover7.TranslationX = x, 0, 1), 1, 1);
                                    this.objGameTablesViewModel.EmojiMoverSrc7 = GameTableCard.BLANKIMAGE;
                                    if (this.objBaseGameTable != null)
                                    {
                                        this.objBaseGameTable.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", (cmdArray));
                                    }
                                    EmojiMover7.Animate("EMOJIMOVERTRANLATERE7", new Animation(v => EmojiMover7.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                        }
                        break;
                    // Same steps, applied to EmojiMover8 and EmojiMoverSrc8.
                    case "7":
                        {
                            EmojiMover8.TranslationY = 0;
                            EmojiMover8.TranslationX = 0;
                            EmojiMover8.FadeTo(0, 250);
                            EmojiMover8.TranslateTo(SenderLocation.X, SenderLocation.Y, 250).ContinueWith((Task t) => Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    EmojiMover8.Animate("EMOJIMOVERANIM88", new Animation(x => EmojiMover8.TranslationX = x, 0, 1), 1, 1);
                                    this.objGameTablesViewModel.EmojiMoverSrc8 = GameTableCard.BLANKIMAGE;
                                    if (this.objBaseGameTable != null)
                                    {
                                        this.objBaseGameTable.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", (cmdArray));
                                    }
                                    EmojiMover8.Animate("EMOJIMOVERTRANLATERE8", new Animation(v => EmojiMover8.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                        }
                        break;
                    // Same steps, applied to EmojiMover9 and EmojiMoverSrc9.
                    case "8":
                        {
                            EmojiMover9.TranslationY = 0;
                            EmojiMover9.TranslationX = 0;
                            EmojiMover9.FadeTo(0, 250);
                            EmojiMover9.TranslateTo(SenderLocation.X, SenderLocation.Y, 250).ContinueWith((Task t) => Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    EmojiMover9.Animate("EMOJIMOVERANIM99", new Animation(x => EmojiMover9.TranslationX = x, 0, 1), 1, 1);
                                    this.objGameTablesViewModel.EmojiMoverSrc9 = GameTableCard.BLANKIMAGE;
                                    if (this.objBaseGameTable != null)
                                    {
                                        this.objBaseGameTable.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", (cmdArray));
                                    }
                                    EmojiMover9.Animate("EMOJIMOVERTRANLATERE9", new Animation(v => EmojiMover9.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                        }
                        break;
                    // Seat key "9" drives EmojiMover10 and EmojiMoverSrc10 with the same reset,
                    // fade, move and notify sequence.
                    case "9":
                        {
                            EmojiMover10.TranslationY = 0;
                            EmojiMover10.TranslationX = 0;
                            EmojiMover10.FadeTo(0, 250);
                            EmojiMover10.TranslateTo(SenderLocation.X, SenderLocation.Y, 250).ContinueWith((Task t) => Device.BeginInvokeOnMainThread(() =>
                            {
                                try
                                {
                                    EmojiMover10.Animate("EMOJIMOVERANIM1110", new Animation(x => EmojiMover10.TranslationX = x, 0, 1), 1, 1);
                                    this.objGameTablesViewModel.EmojiMoverSrc10 = GameTableCard.BLANKIMAGE;
                                    if (this.objBaseGameTable != null)
                                    {
                                        this.objBaseGameTable.NotifyPlayerControl(Convert.ToInt32(cmdArray[2]), "EMOJI", (cmdArray));
                                    }
                                    EmojiMover10.Animate("EMOJIMOVERTRANLATERE110", new Animation(v => EmojiMover10.TranslateTo(SenderLocation.X, SenderLocation.Y, 250), 0, 1), 1, 1);
                                }
                                catch (Exception ex)
                                {

                                }
                            }));
                        }
                        break;
                    // Any other seat key does nothing: no mover moves and no player control is
                    // notified.
                    default:
                        break;

                }
            }
            catch (Exception ex)
            {

            }
        }

    }
}
