/*
 * Runs the side actions and teardown of the game table page. It animates an emoji image on one of
 * ten mover views toward a player's location, closes any open menus and popups, and sends the
 * player's tourney or straddle choices to the server as tab-separated command lines. It also shuts
 * the table down after a tourney ends. Teardown has two layers: ReleaseGameTableMemory detaches
 * view model and popup events, disposes and nulls each popup, then calls Dispose, whose disposed
 * flag makes later calls do nothing. CloseTableAfterTourneyFinishAsync sets MySeatNo to -1, after
 * which SendTourenySettingsCommand sends nothing because it requires a seat number above zero.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.GameTables;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using TelviVia.Views.Chat;
using TelviVia.Views.GameTables.SubViews;
using TelviVia.Views.GlobalTournaments;
using Xamarin.Essentials;
using Xamarin.Forms;
using Rg.Plugins.Popup.Extensions;
using Newtonsoft.Json.Linq;
namespace TelviVia.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Reads a split command. Field 4 picks the mover view (EmojiMover1 to EmojiMover10) and is
        /// also passed to GetPlayerLocation. Field 3 is the key into AnimationCLS.objEmojiSpriteBtn
        /// for the image. Field 2 gives the target location. All work is started synchronously, the
        /// method returns a completed task, and the cleanup runs later on its own.
        /// </summary>
        public Task PlayOtherPlayerEmoji(string[] cmdArray)
        {
            // Any throw here, such as a non-numeric field 2 or 4 or an array shorter than five
            // entries, lands in the empty catch. The animation then simply does not play, and the
            // caller still gets a completed task.
            try
            {
                PlayerChipCoOrdinates SenderLocation = GetPlayerLocation(Convert.ToInt32(cmdArray[4]));
                // ToLocation is the end point for both translations. Each mover starts from its
                // current translation, which after an earlier run is -Width, just off the left
                // edge of the page.
                PlayerChipCoOrdinates ToLocation = GetPlayerLocation(Convert.ToInt32(cmdArray[2]));
                // The trimmed text of field 4 selects the mover, and a value outside "1" to "10"
                // matches no case, so nothing is shown. Example: field 4 "3" uses EmojiMover3 and
                // EmojiMoverSrc3, and field 2 "5" sends it to the location of player 5.
                switch (cmdArray[4].ToString().Trim())
                {
                    case "1":
                        objGameTablesViewModel.EmojiMoverSrc1 = AnimationCLS.objEmojiSpriteBtn[(cmdArray[3])];
                        // Opacity goes from 0 to 1 with a rate and length of 1 millisecond, so the
                        // mover becomes fully visible at once instead of fading in.
                        EmojiMover1.Animate("EMOJIMOVERANIM1", x => EmojiMover1.Opacity = x, 0, 1, 1, 1, null, null);
                        // X and Y run as two separately named animations, each 1000 ms long with a
                        // 16 ms tick and SpringIn easing, so the mover reaches ToLocation on both
                        // axes at the same moment. Every mover has its own names, so movers never
                        // cancel each other. A new emoji on the same mover reuses the names and
                        // replaces the animation still running under them.
                        EmojiMover1.Animate("EMOJIMOVERTRANLATERX1", x => EmojiMover1.TranslationX = x, EmojiMover1.TranslationX, ToLocation.X, 16, 1000, Easing.SpringIn, null, null);
                        EmojiMover1.Animate("EMOJIMOVERTRANLATERY1", x => EmojiMover1.TranslationY = x, EmojiMover1.TranslationY, ToLocation.Y, 16, 1000, Easing.SpringIn, null, null);
                        // The cleanup waits 1200 ms, 200 ms past the 1000 ms move, then marshals
                        // to the main thread before touching the view. There it clears the image
                        // source and parks the mover at -Width, outside the visible page, until
                        // its next emoji.
                        Task.Delay(1200).ContinueWith((V) => Device.BeginInvokeOnMainThread(() =>
                        {
                            objGameTablesViewModel.EmojiMoverSrc1 = null;
                            EmojiMover1.TranslationX = -this.Width;
                        }));
                        break;
                    case "2":
                        objGameTablesViewModel.EmojiMoverSrc2 = AnimationCLS.objEmojiSpriteBtn[(cmdArray[3])];
                        EmojiMover2.Animate("EMOJIMOVERANIM2", x => EmojiMover2.Opacity = x, 0, 1, 1, 1, null, null);
                        EmojiMover2.Animate("EMOJIMOVERTRANLATERX2", x => EmojiMover2.TranslationX = x, EmojiMover2.TranslationX, ToLocation.X, 16, 1000, Easing.SpringIn, null, null);
                        EmojiMover2.Animate("EMOJIMOVERTRANLATERY2", x => EmojiMover2.TranslationY = x, EmojiMover2.TranslationY, ToLocation.Y, 16, 1000, Easing.SpringIn, null, null);
                        Task.Delay(1200).ContinueWith((V) => Device.BeginInvokeOnMainThread(() =>
                        {
                            objGameTablesViewModel.EmojiMoverSrc2 = null;
                            EmojiMover2.TranslationX = -this.Width;
                        }));
                        break;
                    case "3":
                        objGameTablesViewModel.EmojiMoverSrc3 = AnimationCLS.objEmojiSpriteBtn[(cmdArray[3])];
                        EmojiMover3.Animate("EMOJIMOVERANIM3", x => EmojiMover3.Opacity = x, 0, 1, 1, 1, null, null);
                        EmojiMover3.Animate("EMOJIMOVERTRANLATERX3", x => EmojiMover3.TranslationX = x, EmojiMover3.TranslationX, ToLocation.X, 16, 1000, Easing.SpringIn, null, null);
                        EmojiMover3.Animate("EMOJIMOVERTRANLATERY3", x => EmojiMover3.TranslationY = x, EmojiMover3.TranslationY, ToLocation.Y, 16, 1000, Easing.SpringIn, null, null);
                        Task.Delay(1200).ContinueWith((V) => Device.BeginInvokeOnMainThread(() =>
                        {
                            objGameTablesViewModel.EmojiMoverSrc3 = null;
                            EmojiMover3.TranslationX = -this.Width;
                        }));
                        break;
                    case "4":
                        objGameTablesViewModel.EmojiMoverSrc4 = AnimationCLS.objEmojiSpriteBtn[(cmdArray[3])];
                        EmojiMover4.Animate("EMOJIMOVERANIM4", x => EmojiMover4.Opacity = x, 0, 1, 1, 1, null, null);
                        EmojiMover4.Animate("EMOJIMOVERTRANLATERX4", x => EmojiMover4.TranslationX = x, EmojiMover4.TranslationX, ToLocation.X, 16, 1000, Easing.SpringIn, null, null);
                        EmojiMover4.Animate("EMOJIMOVERTRANLATERY4", x => EmojiMover4.TranslationY = x, EmojiMover4.TranslationY, ToLocation.Y, 16, 1000, Easing.SpringIn, null, null);
                        Task.Delay(1200).ContinueWith((V) => Device.BeginInvokeOnMainThread(() =>
                        {
                            objGameTablesViewModel.EmojiMoverSrc4 = null;
                            EmojiMover4.TranslationX = -this.Width;
                        }));
                        break;
                    case "5":
                        objGameTablesViewModel.EmojiMoverSrc5 = AnimationCLS.objEmojiSpriteBtn[(cmdArray[3])];
                        EmojiMover5.Animate("EMOJIMOVERANIM5", x => EmojiMover5.Opacity = x, 0, 1, 1, 1, null, null);
                        EmojiMover5.Animate("EMOJIMOVERTRANLATERX5", x => EmojiMover5.TranslationX = x, EmojiMover5.TranslationX, ToLocation.X, 16, 1000, Easing.SpringIn, null, null);
                        EmojiMover5.Animate("EMOJIMOVERTRANLATERY5", x => EmojiMover5.TranslationY = x, EmojiMover5.TranslationY, ToLocation.Y, 16, 1000, Easing.SpringIn, null, null);
                        Task.Delay(1200).ContinueWith((V) => Device.BeginInvokeOnMainThread(() =>
                        {
                            objGameTablesViewModel.EmojiMoverSrc5 = null;
                            EmojiMover5.TranslationX = -this.Width;
                        }));
                        break;
                    case "6":
                        objGameTablesViewModel.EmojiMoverSrc6 = AnimationCLS.objEmojiSpriteBtn[(cmdArray[3])];
                        EmojiMover6.Animate("EMOJIMOVERANIM6", x => EmojiMover6.Opacity = x, 0, 1, 1, 1, null, null);
                        EmojiMover6.Animate("EMOJIMOVERTRANLATERX6", x => EmojiMover6.TranslationX = x, EmojiMover6.TranslationX, ToLocation.X, 16, 1000, Easing.SpringIn, null, null);
                        EmojiMover6.Animate("EMOJIMOVERTRANLATERY6", x => EmojiMover6.TranslationY = x, EmojiMover6.TranslationY, ToLocation.Y, 16, 1000, Easing.SpringIn, null, null);
                        Task.Delay(1200).ContinueWith((V) => Device.BeginInvokeOnMainThread(() =>
                        {
                            objGameTablesViewModel.EmojiMoverSrc6 = null;
                            EmojiMover6.TranslationX = -this.Width;
                        }));
                        break;
                    case "7":
                        objGameTablesViewModel.EmojiMoverSrc7 = AnimationCLS.objEmojiSpriteBtn[(cmdArray[3])];
                        EmojiMover7.Animate("EMOJIMOVERANIM7", x => EmojiMover7.Opacity = x, 0, 1, 1, 1, null, null);
                        EmojiMover7.Animate("EMOJIMOVERTRANLATERX7", x => EmojiMover7.TranslationX = x, EmojiMover7.TranslationX, ToLocation.X, 16, 1000, Easing.SpringIn, null, null);
                        EmojiMover7.Animate("EMOJIMOVERTRANLATERY7", x => EmojiMover7.TranslationY = x, EmojiMover7.TranslationY, ToLocation.Y, 16, 1000, Easing.SpringIn, null, null);
                        Task.Delay(1200).ContinueWith((V) => Device.BeginInvokeOnMainThread(() =>
                        {
                            objGameTablesViewModel.EmojiMoverSrc7 = null;
                            EmojiMover7.TranslationX = -this.Width;
                        }));
                        break;
                    case "8":
                        objGameTablesViewModel.EmojiMoverSrc8 = AnimationCLS.objEmojiSpriteBtn[(cmdArray[3])];
                        EmojiMover8.Animate("EMOJIMOVERANIM8", x => EmojiMover8.Opacity = x, 0, 1, 1, 1, null, null);
                        EmojiMover8.Animate("EMOJIMOVERTRANLATERX8", x => EmojiMover8.TranslationX = x, EmojiMover8.TranslationX, ToLocation.X, 16, 1000, Easing.SpringIn, null, null);
                        EmojiMover8.Animate("EMOJIMOVERTRANLATERY8", x => EmojiMover8.TranslationY = x, EmojiMover8.TranslationY, ToLocation.Y, 16, 1000, Easing.SpringIn, null, null);
                        Task.Delay(1200).ContinueWith((V) => Device.BeginInvokeOnMainThread(() =>
                        {
                            objGameTablesViewModel.EmojiMoverSrc8 = null;
                            EmojiMover8.TranslationX = -this.Width;
                        }));
                        break;
                    case "9":
                        objGameTablesViewModel.EmojiMoverSrc9 = AnimationCLS.objEmojiSpriteBtn[(cmdArray[3])];
                        EmojiMover9.Animate("EMOJIMOVERANIM9", x => EmojiMover9.Opacity = x, 0, 1, 1, 1, null, null);
                        EmojiMover9.Animate("EMOJIMOVERTRANLATERX9", x => EmojiMover9.TranslationX = x, EmojiMover9.TranslationX, ToLocation.X, 16, 1000, Easing.SpringIn, null, null);
                        EmojiMover9.Animate("EMOJIMOVERTRANLATERY9", x => EmojiMover9.TranslationY = x, EmojiMover9.TranslationY, ToLocation.Y, 16, 1000, Easing.SpringIn, null, null);
                        Task.Delay(1200).ContinueWith((V) => Device.BeginInvokeOnMainThread(() =>
                        {
                            objGameTablesViewModel.EmojiMoverSrc9 = null;
                            EmojiMover9.TranslationX = -this.Width;
                        }));
                        break;
                    case "10":
                        objGameTablesViewModel.EmojiMoverSrc10 = AnimationCLS.objEmojiSpriteBtn[(cmdArray[3])];
                        EmojiMover10.Animate("EMOJIMOVERANIM10", x => EmojiMover10.Opacity = x, 0, 1, 1, 1, null, null);
                        EmojiMover10.Animate("EMOJIMOVERTRANLATERX10", x => EmojiMover10.TranslationX = x, EmojiMover10.TranslationX, ToLocation.X, 16, 1000, Easing.SpringIn, null, null);
                        EmojiMover10.Animate("EMOJIMOVERTRANLATERY10", x => EmojiMover10.TranslationY = x, EmojiMover10.TranslationY, ToLocation.Y, 16, 1000, Easing.SpringIn, null, null);
                        Task.Delay(1200).ContinueWith((V) => Device.BeginInvokeOnMainThread(() =>
                        {
                            objGameTablesViewModel.EmojiMoverSrc10 = null;
                            EmojiMover10.TranslationX = -this.Width;
                        }));
                        break;
                }
            }
            catch (Exception)
            {

            }

            return Task.CompletedTask;
        }
		
		/// <summary>
		/// Closes every menu and popup whose field is set, skipping nulls; ReleaseGameTableMemory
		/// nulls these fields after disposing them. Because it is async void, callers cannot await
		/// it. It returns to them at the first awaited hide, and the rest, including clearing
		/// IsUserAction, finishes later.
		/// </summary>
		public async void CloseMenuControl()
        {
            if (slideUp != null)
            {
                // The two menus are hidden one after the other with 0 passed, and the setting menu
                // waits until the player menu's hide completes.
                await slideUp.HidePlayerMenu(0);
                await slideUp.HideSettingMenu(0);
            }

            if (ObjTableSettingPopup != null)
            {
                ObjTableSettingPopup.Close();
            }

            if (ObjTableCreditForm != null)
            {
                ObjTableCreditForm.Close();
            }

            if (ObjshowKycPopup != null)
            {
                ObjshowKycPopup.Close();
            }

            if (ObjTableExitPopup != null)
            {
                ObjTableExitPopup.Close();
            }

            if (ObjFoldCheckPopup != null)
            {
                ObjFoldCheckPopup.Close();
            }

            if (ObjChatBox != null)
            {
                // HideChatBox is awaited before IsUserAction is reset, so the flag turns false
                // only after the chat box is hidden.
                await ObjChatBox.HideChatBox(null);
            }

            this.IsUserAction = false;
        }

        /// <summary>
        /// Sends the player's choices from the slideUp panel, but only when the panel exists and is
        /// visible and the player holds a seat (MySeatNo above 0). Tourney tables send rebuy,
        /// add-on and deal lines, and other tables send one STRADDLE line.
        /// </summary>
        public void SendTourenySettingsCommand()
        {
            try
            {
                if (slideUp != null && objGameTablesViewModel.MySeatNo > 0 && slideUp.IsVisible)
                {
                    if (IsTourney)
                    {
                        // Lines are collected in one string, each tab-separated and ending in a
                        // newline, and go out together in a single SendCommand call.
                        string Command = "";
                        // IsRebuy2 wins over IsRebuy1: when both are true, only the level 2
                        // RELOADCHK line is built.
                        if (slideUp.IsRebuy2)
                        {
                            Command += string.Format("RELOADCHK\t{0}\t{1}\t2\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid);
                        }
                        else if (slideUp.IsRebuy1)
                        {
                            Command += string.Format("RELOADCHK\t{0}\t{1}\t1\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid);
                        }
                        // RELOADCHKFALSE goes out only when rebuy is enabled and neither rebuy
                        // choice is set, so at most one of the three reload lines is ever built.
                        if (!slideUp.IsRebuy2 && !slideUp.IsRebuy1 && slideUp.IsRebuyEnable)
                        {
                            Command += string.Format("RELOADCHKFALSE\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid);
                        }
                        // When add-on is enabled, exactly one of CHKADDON or CHKADDOFF is added,
                        // following IsAutoAddOn. Example: IsRebuy1 true, add-on enabled and
                        // IsAutoAddOn false give "RELOADCHK\t<email>\t<tableid>\t1\n" followed by
                        // "CHKADDOFF\t<email>\t<tableid>\n".
                        if (slideUp.IsAddOnEnable)
                        {
                            if (slideUp.IsAutoAddOn)
                            {
                                Command += string.Format("CHKADDON\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid);
                            }
                            else
                            {
                                Command += string.Format("CHKADDOFF\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid);
                            }
                        }
                        if (slideUp.IsDealEnable)
                        {
                            // The ICM line is added only when deal is enabled and
                            // DealPropertyChanged is set, and carries IsReadyToDeal as true or
                            // false. Unlike the other lines it holds no email or table id.
                            if (slideUp.DealPropertyChanged)
                            {
                                if (slideUp.IsReadyToDeal)
                                {
                                    Command += "ICM\ttrue\n";
                                }
                                else
                                {
                                    Command += "ICM\tfalse\n";
                                }
                            }
                        }

                        // With every option disabled or unchanged the string stays empty and
                        // nothing is sent.
                        if (Command != "")
                        {
                            // A null SendCommand skips the send without any error or log.
                            if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                            {
                                objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(Command);
                            }
                        }
                    }
                    else
                    {
                        if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            // Non-tourney tables send the straddle setting on every call, whether
                            // or not it has changed.
                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("STRADDLE\t{0}\n", (slideUp.IsStraddle == true) ? ("true") : ("false")));
                        }
                    }
                }
            }
            catch (Exception E)
            {
                // Failures, including a null view model or socket client, are logged with message
                // and stack trace and are not rethrown.
                ModCommon.TraceLog("Error GameTable - SendTourenySettingsCommand" + E.Message + E.StackTrace);
            }
        }

        /// <summary>
        /// Waits 5 seconds, gives the winner a screenshot share and 5 more seconds, then exits the
        /// table and resets the view model. The awaited value is the task ContinueWith creates for
        /// an async lambda. This method's task therefore completes when the lambda reaches its
        /// first await or ends, not when the whole exit sequence is done.
        /// </summary>
        public async Task CloseTableAfterTourneyFinishAsync()
        {
            try
            {
                await Task.Delay(5000).ContinueWith(async (v) =>
                {
                    try
                    {
                        // The winner check compares the trimmed winner name with the user's email.
                        // A null winner name throws and is logged by the inner catch, so the exit
                        // below still runs.
                        if (objGameTablesViewModel.TourenyWinnerName.Trim() == App.objMainUserViewModel.UserEmail)
                        {
                            TourneyWinnerShareScreenShot();
                            // For the winner only, the exit is held back another 5 seconds after
                            // the screenshot share starts, 10 seconds in all from the delay's
                            // start.
                            await Task.Delay(5000);
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error GameTable - CloseTableAfterTourneyFinish[INNER]" + ex.Message + ex.StackTrace);
                    }
                    // The exit runs for every player once the inner try ends, whether it succeeded
                    // or not. The queue is cleared before the socket is closed. MySeatNo is then
                    // set to -1, which keeps later seat-dependent sends such as
                    // SendTourenySettingsCommand from firing.
                    OnExitTable(true);
                    if (objGameTablesViewModel != null)
                    {
                        objGameTablesViewModel.SetAnimationDuration(true);
                        objGameTablesViewModel.MessageQueue.Clear();
                        objGameTablesViewModel.CloseSocketConnection();
                        objGameTablesViewModel.MySeatNo = -1;
                    }
                });
            }
            catch (Exception E)
            {
                ModCommon.TraceLog("Error GameTable - CloseTableAfterTourneyFinish" + E.Message + E.StackTrace);
            }
        }

        public Task PlayTourneyWinnerAnimation(bool IsShow)
        {              
            return Task.CompletedTask;
        }

        /// <summary>
        /// Detaches the page from everything that could call back into it, then disposes. It
        /// removes the four view model event handlers and the swipe handler. Each popup that exists
        /// then has its handler removed, is disposed and is nulled, so later null checks such as
        /// those in CloseMenuControl skip it.
        /// </summary>
        public void ReleaseGameTableMemory()
        {
            try
            {
                IsReleaseMemory = true;
                // Removing these handlers first means view model updates that arrive during the
                // rest of teardown no longer reach this page.
                objGameTablesViewModel.UpdateGameTable -= ObjGameTablesViewModel_UpdateGameTable;
                objGameTablesViewModel.UpdateGameTableMove -= ObjGameTablesViewModel_UpdateGameTableMove;
                objGameTablesViewModel.UpdateGameTableAllCommands -= ObjBaseGameTableAllCommandAction_UpdatePlayerControl;
                objGameTablesViewModel.UpdateGameTablePlayerCommands -= ObjBaseGamePlayerAllCommandAction_UpdatePlayerControl;
                if (SwipeUpGeasture != null)
                {
                    SwipeUpGeasture.Swiped -= SwipeGestureRecognizer_Swiped;
                    SwipeUpGeasture = null;
                }
                if (ObjTableSettingPopup != null)
                {
                    ObjTableSettingPopup.OnButtonClickEvent -= ObjTableSettingPopup_OnButtonClickEvent;
                    ObjTableSettingPopup.Dispose();
                    ObjTableSettingPopup = null;
                }
                if (ObjChatBox != null)
                {
                    ObjChatBox.ChatCommand -= SendChatToServer;
                    ObjChatBox.Dispose();
                    ObjChatBox = null;
                }
                if (ObjPlayerHandHistory != null)
                {
                    ObjPlayerHandHistory.Dispose();
                    ObjPlayerHandHistory = null;
                }
                if (ObjShowOwnProfileData != null)
                {
                    ObjShowOwnProfileData.PopupCommand -= (obj) => All_PopupCommand(obj);
                    ObjShowOwnProfileData.Dispose();
                    ObjShowOwnProfileData = null;
                }
                if (ObjShowOtherProfileData != null)
                {
                    ObjShowOtherProfileData.PopupCommand -= (obj) => All_PopupCommand(obj);
                    ObjShowOtherProfileData.Dispose();
                    ObjShowOtherProfileData = null;
                }
                if (ObjTourneyInfo != null)
                {
                    ObjTourneyInfo.Dispose();
                    ObjTourneyInfo = null;
                }
                if (ObjgameTableInfoPopup != null)
                {
                    ObjgameTableInfoPopup.Dispose();
                    ObjgameTableInfoPopup = null;
                }
                if (ObjplayerRealtimeResult != null)
                {
                    ObjplayerRealtimeResult.Dispose();
                    ObjplayerRealtimeResult = null;
                }
                if (ObjrunningTourneyInfo != null)
                {
                    ObjrunningTourneyInfo.Dispose();
                    ObjrunningTourneyInfo = null;
                }
                if (ObjTableExitPopup != null)
                {
                    ObjTableExitPopup.PopupCommand -= (obj) => All_PopupCommand(obj);
                    ObjTableExitPopup.Dispose();
                    ObjTableExitPopup = null;
                }
                if (ObjTableCreditForm != null)
                {
                    ObjTableCreditForm.PopupCommand -= (obj) => All_PopupCommand(obj);
                    ObjTableCreditForm.Dispose();
                    ObjTableCreditForm = null;
                }
                if (ObjFoldCheckPopup != null)
                {
                    ObjFoldCheckPopup.PopupCommand -= (obj) => All_PopupCommand(obj);
                    ObjFoldCheckPopup.Dispose();
                    ObjFoldCheckPopup = null;
                }
                // Dispose runs last, after every popup has been released. Its disposed flag makes
                // any later Dispose call return at once.
                Dispose();
            }
            catch (Exception ex)
            {
                // If any step throws, the remaining popups and the final Dispose are skipped, and
                // only the exception message is logged.
                ModCommon.TraceLog("GameTable ReleaseGameTableMemory" + ex.Message);
            }
        }

        /// <summary>
        /// The finalizer goes through the public Dispose, so it shares the disposed guard with
        /// explicit calls.
        /// </summary>
        ~GameTable()
        {
            Dispose();
        }

        /// <summary>
        /// Runs Dispose(true), then GC.SuppressFinalize, so the finalizer does not run again for an
        /// object already disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes the body run once. For example, a Dispose call after
        /// ReleaseGameTableMemory has already disposed returns at the guard. handle is disposed
        /// only when disposing is true, and the flag is set either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
    }

}
