/*
 * Handles the game table page's tab activation, action-panel button clicks, per-seat updates, the
 * credit popup, dealer-button movement, overlay visibility and sounds. Button actions become
 * tab-separated, newline-terminated commands that are sent through the socket client of the shared
 * table view model. The view model's IsGameTabActive flag, set by the tab methods, is read again
 * before any sound plays. Tab switching and dealer-button moves retry after 2000 ms when they
 * cannot run yet. Most methods catch exceptions and log them through ModCommon.TraceLog rather
 * than rethrowing.
 */
using Xamarin.Forms;
using TelviVia.Models;
using TelviVia.ViewModels.GameTables;
using TelviVia.Services;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables.SubViews;
using System.Threading.Tasks;
using System.Timers;
using System.Drawing;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using System.Linq;
using TelviVia.Views.Profile;
using TouchEffect.Forms;
using System;

namespace TelviVia.Views.GameTables
{
    /// <summary>
    /// Game table interface for all out set
    /// </summary>
    public partial class GameTable : ContentPage, IDisposable
    {
        #region Public Methods
        /// <summary>
        ///Sit out without close the table if close tab event raised
        /// </summary>
        public async void ChangeHideTopTable()
        {
            try
            {
                // The view model can still be null while the table is loading; in that case
                // nothing changes and the method schedules itself again.
                if (objGameTablesViewModel != null)
                {
                    ObjPlayerCards.HighLightCard = GameTableCard.DNTHIGHTLIGHT;
                    // PlayGameTableSound checks this flag, so game sounds stop while the tab is
                    // hidden.
                    objGameTablesViewModel.IsGameTabActive = false;
                    // The "0" argument marks the tab inactive for the base table;
                    // ChangeSetTopTable sends "1" in the same SETACTIVETAB notification.
                    objBaseGameTable?.NotifyPlayerControl(0, "SETACTIVETAB", new string[] { "0" });
                    PlayerActionButton.IsActiveTab = false;
                }
                else
                {
                    // This continuation is not awaited. The retry is posted to the UI thread, and
                    // the method returns at once.
                    Task.Delay(2000).ContinueWith(_ =>
                       Device.BeginInvokeOnMainThread(() => this.ChangeHideTopTable()));
                }
            }
            catch (Exception)
            {
                // Here the delay and continuation are awaited, so the method ends only after 2000
                // ms. The retried call is still only posted to the UI thread and is not awaited.
                await Task.Delay(2000).ContinueWith(_ =>
                    Device.BeginInvokeOnMainThread(() => this.ChangeHideTopTable()));
            }
        }
        /// <summary>
        /// Live game if already oon sitout and come back to gametable
        /// </summary>
        public async void ChangeSetTopTable()
        {
            try
            {
                // Mirrors ChangeHideTopTable: highlighting, the tab flag, the base-table
                // notification and the action buttons are all switched back to active.
                if (objGameTablesViewModel != null)
                {
                    ObjPlayerCards.HighLightCard = GameTableCard.HIGHTLIGHT;
                    objGameTablesViewModel.IsGameTabActive = true;
                    // Clears any card selection left over from before the tab was hidden.
                    if (ObjPlayerCards != null)
                        ObjPlayerCards.IsSelected = false;
                    objBaseGameTable?.NotifyPlayerControl(0, "SETACTIVETAB", new string[] { "1" });
                    PlayerActionButton.IsActiveTab = true;
                }
                else
                {
                    // Uses the same unawaited 2000 ms retry as ChangeHideTopTable while the view
                    // model is missing.
                    Task.Delay(2000).ContinueWith(_ =>
                       Device.BeginInvokeOnMainThread(() => this.ChangeSetTopTable()));
                }
            }
            catch (Exception)
            {
                await Task.Delay(2000).ContinueWith(_ =>
                   Device.BeginInvokeOnMainThread(() => this.ChangeSetTopTable()));
            }
        }

        /// <summary>
        /// Perform On Set Player Credit
        /// </summary>
        /// <param name="seatPosition"></param>
        /// <param name="credit"></param>
        private void OnSetPlayerCreditAction(int seatPosition, double credit)
        {
            try
            {
                // Seats are numbered 1 to 10; any other value matches no case and leaves every
                // seat's credit unchanged.
                switch (seatPosition)
                {
                    case 1:
                        // The credit passed in replaces the seat's credit rather than being
                        // added to it.
                        Player1.OBJPlayerModel.PlayerCredit = credit;
                        break;
                    case 2:
                        Player2.OBJPlayerModel.PlayerCredit = credit;
                        break;
                    case 3:
                        Player3.OBJPlayerModel.PlayerCredit = credit;
                        break;
                    case 4:
                        Player4.OBJPlayerModel.PlayerCredit = credit;
                        break;
                    case 5:
                        Player5.OBJPlayerModel.PlayerCredit = credit;
                        break;
                    case 6:
                        Player6.OBJPlayerModel.PlayerCredit = credit;
                        break;
                    case 7:
                        Player7.OBJPlayerModel.PlayerCredit = credit;
                        break;
                    case 8:
                        Player8.OBJPlayerModel.PlayerCredit = credit;
                        break;
                    case 9:
                        Player9.OBJPlayerModel.PlayerCredit = credit;
                        break;
                    case 10:
                        Player10.OBJPlayerModel.PlayerCredit = credit;
                        break;
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameTable -  OnSetPlayerCreditAction " + e.Message.ToString() + e.StackTrace);
            }
        }
        /// <summary>
        /// Control Event Perform by control action event
        /// </summary>
        /// <param name="ActionType">ActionType</param>
        /// <param name="ActionValue">ButtonName to identify the button</param>
        private void ActionControl_OnButtonClickEvent(string ActionType, double ActionValue)
        {
            try
            {

                // Each case builds a command whose fields are separated by tabs and which ends
                // with "\n". Most of them identify the user by UserEmail.
                switch (ActionType)
                {
                    // Pass end user command to server
                    case "SITBACK":
                        {
                            // SITBACK is the only action routed through the base table instead of
                            // the socket. It also sets IAMBACKPANEL, which the reset after the
                            // switch leaves in place because it skips SITBACK.
                            objBaseGameTable?.NotifyPlayerControl(0, "SITBACK", new string[] { "" });
                            objGameTablesViewModel.isStandup = false;
                            ActionControl.ControlPNLType = GameActionPanel.IAMBACKPANEL;
                            break;
                        }
                    case "STANDUP":
                        {
                            // STANDUP sends only the user's email, with no table id, and records
                            // the standing state locally.
                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("STANDUPWATCHER\t{0}\n", App.objMainUserViewModel.UserEmail));
                            objGameTablesViewModel.isStandup = true;
                            break;
                        }
                    case "UNJOINWAITLIST":
                        {
                            // Leaving and joining the wait list both send the user's email and the
                            // table id.
                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("UNJOINWAIT\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid));
                            break;
                        }
                    case "JOINWAITLIST":
                        {
                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("JOINWAIT\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid));
                            break;
                        }
                    case "SHOW":
                        {
                            // SHOW and MUCK both send the user's email and ShowMuckOtherUserName
                            // as their two fields.
                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("SHOWCARDS\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, ShowMuckOtherUserName));
                            break;
                        }

                    case "MUCK":
                        {
                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("MUCKCARDS\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, ShowMuckOtherUserName));
                            break;
                        }
                    case "ACCEPT":
                        {
                            // The run-it-twice answers carry no user or table fields.
                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("RUNITTWICEACCEPT\n"));
                            break;
                        }

                    case "REJECT":
                        {
                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("RUNITTWICEREJECT\n"));
                            break;
                        }
                    case "BACK":
                        {
                            try
                            {
                                // BACK does nothing unless the player holds a seat, that is,
                                // MySeatNo is greater than zero.
                                if (objGameTablesViewModel.MySeatNo > 0)
                                {
                                    // The credit must be strictly above the big blind unless this
                                    // is a tournament. With BigBlind 20, a credit of 25 sends
                                    // BACK. A credit of exactly 20 fails the check, so a
                                    // non-tournament player gets the out-of-chips toast instead.
                                    if (GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerCredit > objGameTablesViewModel.BigBlind
                                        || IsTourney)
                                    {
                                        string cmd = string.Format("BACK\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail,
                                            objGameTablesViewModel.tableid);
                                        if (!string.IsNullOrWhiteSpace(cmd))
                                        {
                                            objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(cmd);
                                        }
                                        // The back state is changed locally right after the
                                        // command is sent, without waiting for a server reply.
                                        ONBackStateChanged(false);
                                    }
                                    else if (!IsTourney)
                                    {
                                        CustomToast.ShortMessage("You are out of chips, please reload to join the game.");
                                    }
                                }
                            }
                            catch (System.Exception e)
                            {
                                ModCommon.TraceLog(string.Format("GameTable OnIamBackClicked1() {0} {1}", e.Message, e.StackTrace));
                            }
                            break;
                        }
                    case "POSTBB":
                        {
                            // The amount depends on the stake type: "NL" posts BigBlind and every
                            // other stake type posts SmallBlind. For example, with BigBlind 20 and
                            // SmallBlind 10 on a non-NL table, the command carries 10.
                            this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(
                                       string.Format("POSTBIGBLIND\t{0}\t{1}\n",
                                           App.objMainUserViewModel.UserEmail, (objTable.StakeType == "NL")
                                               ? objGameTablesViewModel.BigBlind
                                               : objGameTablesViewModel.SmallBlind));
                            // The local counter goes up as soon as the command is issued.
                            this.objGameTablesViewModel.BigBlindCount++;
                            break;
                        }
                    // Three action names share the POSTSMALLBLIND command and the same NL amount
                    // rule as POSTBB, and each one increments SmallBlindCount.
                    case "POSTMBBB":
                    case "POSTMSBB":
                    case "POSTSB":
                        {
                            this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(
                                        string.Format("POSTSMALLBLIND\t{0}\t{1}\n",
                                           App.objMainUserViewModel.UserEmail, (objTable.StakeType == "NL")
                                                ? objGameTablesViewModel.BigBlind
                                                : objGameTablesViewModel.SmallBlind));
                            this.objGameTablesViewModel.SmallBlindCount++;
                            break;
                        }

                    case "SITOUT":
                        {
                            // The command is sent at once, but the toast tells the user that
                            // sitting out takes effect from the next hand.
                            this.objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(
                                        string.Format("SITOUT\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, objGameTablesViewModel.tableid));
                            CustomToast.LongMessageBottom("You'll sitout from next hand.");
                            break;
                        }
                    case "INVITEFRIEND":
                        {
                            // The invitation goes through the main user view model's socket
                            // client, not the table's. It carries the skin id and a text naming
                            // the user, table, game type and blinds, set apart by "|" separators.
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("BROADCASTINVITATION\t{0}\t{1}\n", App.objMainUserViewModel.SkinID, App.objMainUserViewModel.UserEmail + " invites you to join him at |" + objGameTablesViewModel.TableName
                                       + " | " + objGameTablesViewModel.ShowGameType + " " + objGameTablesViewModel.Blinds));
                            // The invite panel is disabled right after the broadcast, so the same
                            // invitation cannot be sent again from it at once.
                            ActionControl.OnDisableInviteFriendPanel(true);
                        }
                        break;
                }
                // After any action, the panel falls back to sit-back if the player is seated and
                // sitting out, and to the game actions otherwise. It is left alone after SITBACK
                // and while the sit-back or invite-friend panel is showing.
                if (ActionType != "SITBACK" && ActionControl.ControlPNLType != GameActionPanel.SITBACKPANEL && ActionControl.ControlPNLType != GameActionPanel.INVITEFRIENDPANEL)
                {
                    // For example, a player at seat 3 who is sitting out gets SITBACKPANEL. At
                    // seat 0, or when not sitting out, the panel returns to GAMEACTION.
                    ActionControl.ControlPNLType = ActionControl.IsPlayerSitout && objGameTablesViewModel.MySeatNo > 0 ? GameActionPanel.SITBACKPANEL : GameActionPanel.GAMEACTION;
                }

            }
            catch (System.Exception e)
            {
                // The action type is logged together with the error so the failed button can be
                // identified.
                ModCommon.TraceLog(string.Format("Error ActionControl_OnButtonClickEvent Command = {0} ,Msg={1} ,StackTrace={2} ", ActionType, e.Message.ToString(), e.StackTrace));
            }


        }

        /// <summary>
        /// Open Credit Popup
        /// </summary>
        public void OpenCreditPopup(AskCreditData CreditData,bool IsShow,int timeToWait)
        {
            // Only one credit form is shown at a time; the method returns early while the current
            // form reports it is open.
            if (ObjTableCreditForm != null && ObjTableCreditForm.IsPageOpen)
                return;
            try
            {
                // Nothing is shown when the game table is not open.
                if (ModCommon.IsGameTableOpen)
                {

                    // IsPageOpen is set before the push, so a second call arriving during the push
                    // also returns early.
                    ObjTableCreditForm = new CreditForm(timeToWait)
                    {
                        IsPageOpen = true
                    };
                    // Commands raised inside the popup are forwarded to All_PopupCommand, and its
                    // result is returned to the form.
                    ObjTableCreditForm.PopupCommand += (obj) => { return All_PopupCommand(obj); };
                    ObjTableCreditForm.IsShowSeatButton(IsShow);
                    // The form is told the player is seated only when MySeatNo is greater than
                    // zero.
                    ObjTableCreditForm.IsSeated = objGameTablesViewModel.MySeatNo > 0;
                    ObjTableCreditForm.ObjCreditBox = CreditData;
                    // The push is not awaited, so the method returns while the popup is still
                    // animating in.
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(ObjTableCreditForm, true);
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error OpenCreditPopup " + e.Message.ToString() + e.StackTrace);
            }

        }
        /// <summary>
        /// Set Color Code For Player
        /// </summary>
        /// <param name="ObjColorData"></param>
        public void SetColorCode(string[] ObjColorData)
        {
            try
            {
                // The array is expected to hold the seat number, a hex colour and a player id, in
                // that order, for example { "3", hex, "42" }. A missing entry or non-numeric text
                // throws and is logged.
                int SeatNo = Convert.ToInt32(ObjColorData[0]);
                string Color = ObjColorData[1].ToString();
                int PlayerId = Convert.ToInt32(ObjColorData[2]);
                // The colour is applied only if the seat still holds that player id, so a note for
                // a player who has already left is dropped.
                if (GetPlayerComponent(SeatNo).PlayerId == PlayerId)
                {
                    // An empty colour string clears the note to transparent instead of parsing it.
                    if (Color != "")
                        GetPlayerComponent(SeatNo).PlayerColorNote = (System.Drawing.Color)Xamarin.Forms.Color.FromHex(Color);
                    else
                        GetPlayerComponent(SeatNo).PlayerColorNote = (System.Drawing.Color)Xamarin.Forms.Color.Transparent;
                }

            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error SetColorCode " + e.Message.ToString() + e.StackTrace);
            }
        }
        /// <summary>
        /// Set Dealer Chip Move to  user in game
        /// </summary>
        public Task SetDealerChip(int PlayerSeatNo)
        {

            try
            {
                var animation = new Animation();
                // Target positions are looked up by seat number. A seat with no entry throws and
                // leads to the delayed retry below.
                var dealerCoordinate = PlayerDealerCoordinate[PlayerSeatNo];
                // Both axes run over the whole animation, from the button's current translation to
                // the seat's coordinate, so the button moves diagonally.
                animation.Add(0, 1, new Animation(v => DealerBtn.TranslationX = v, DealerBtn.TranslationX, dealerCoordinate.X, null));
                animation.Add(0, 1, new Animation(v => DealerBtn.TranslationY = v, DealerBtn.TranslationY, dealerCoordinate.Y, null));
                // Runs at a 16 ms frame interval for 300 ms with SinOut easing, using the handle
                // name "MoveDealerBtn".
                animation.Commit(this.DealerBtn, "MoveDealerBtn", 16, 300, Easing.SinOut, null, null);
            }
            catch (Exception)
            {
                // The retry is scheduled after 2000 ms and not awaited, and the completed task is
                // returned at once. Callers therefore never wait for the move or for the retry.
                Task.Delay(2000).ContinueWith(t => this.SetDealerChip(PlayerSeatNo));
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Show hide Menu Control
        /// </summary>
        /// <param name="Show"></param>
        public void ShowMenuControl(bool Show)
        {
            try
            {
                if (Show)
                {
                    // These one-tick animations only set visibility on their first frame; the menu
                    // and the slider image always end in opposite states.
                    PlayerMenuControl.Animate("MenuControlVisible", new Animation(v => PlayerMenuControl.IsVisible = true, 0, 1), 1, 1, Easing.Linear);
                    imgSlider.Animate("SliderButtonVisible", new Animation(v => imgSlider.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                }
                else
                {
                    // The hide animations use handle names different from the show ones.
                    PlayerMenuControl.Animate("MenuControlVisible1", new Animation(v => PlayerMenuControl.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                    imgSlider.Animate("SliderButtonVisible1", new Animation(v => imgSlider.IsVisible = true, 0, 1), 1, 1, Easing.Linear);
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ShowMenuControl " + e.Message.ToString() + e.StackTrace);
            }
        }

        /// <summary>
        /// Play chips sound
        /// </summary>
        /// <param name="SoundName"></param>
        public Task PlayGameTableSound(string SoundName)
        {
            try
            {
                // A sound plays only when game sound is not muted, the table is open and its tab
                // is active.
                if (!SettingsImplementationChanges.IsMuteGameSound)
                {
                    if (ModCommon.IsGameTableOpen && objGameTablesViewModel.IsGameTabActive)
                    {
                        AnimationCLS.PlayGameSoundEffect(SoundName);
                    }
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error PlayGameTableSound " + e.Message.ToString() + e.StackTrace);
            }
            // Playback is started synchronously, so the returned task is always already complete.
            return Task.CompletedTask;
        }

        private void BetBar_OnBetbarValueChange(string ActionType, float val)
        {
            // Passes each bet bar change straight to the action buttons, so their displayed
            // amounts follow the bar.
            PlayerActionButton.BetBar_UpdateButtonValue(ActionType, val);
        }

        /// <summary>
        /// Change Player Profile
        /// </summary>
        /// <param name="Avatar"></param>
        public void ChangePlayerProfile(string Avatar)
        {
            try
            {
                // The avatar command is sent only when the player holds a seat, and it identifies
                // the user by UserId rather than by email.
                if (objGameTablesViewModel.MySeatNo > 0)
                {
                    string cmd = string.Format("MYAVATAR\t{0}\t{1}\n", App.objMainUserViewModel.UserId, objGameTablesViewModel.MySeatNo);
                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(cmd);
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ChangePlayerProfile " + e.Message.ToString() + e.StackTrace);
            }
        }

        /// <summary>
        /// Send logout
        /// </summary>
        public void SendLogout()
        {
            try
            {
                // The command carries the game id, table id, email and the current MySeatNo, even
                // when that seat number is not positive.
                if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(String.Format("LOGGEDOUTPLAYER\t{0}\t{1}\t{2}\t{3}\n",
                        objGameTablesViewModel.GameID, objGameTablesViewModel.tableid, App.objMainUserViewModel.UserEmail, objGameTablesViewModel.MySeatNo));
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error SendLogout " + e.Message.ToString() + e.StackTrace);
            }
        }
        /// <summary>
        /// Reload Popup
        /// </summary>
        private void OnReloadTable()
        {
            try
            {
                // The close-table view is shown through a one-tick animation, like the other
                // overlays.
                ObjCloseGameTableView.Animate("SHOWCloseGameTableView", new Animation(v => ObjCloseGameTableView.IsVisible = true, 0, 1), 1, 1, null);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameTable - OnReloadTable" + e.Message.ToString() + e.StackTrace);
            }
        }

        /// <summary>
        /// Show No internet View
        /// </summary>
        /// <param name="IsShow"></param>
        public Task ShowNoInternetView(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    // Showing animates only when the view is hidden, but hiding always runs.
                    // Exceptions in either branch are ignored without being logged.
                    if (!NoInterNetConnectionView.IsVisible)
                        NoInterNetConnectionView.Animate("SHOWNoInterNetConnectionView", new Animation(v => NoInterNetConnectionView.IsVisible = true, 0, 1), 1, 1, null);
                }
                else
                {
                    NoInterNetConnectionView.Animate("HIDENoInterNetConnectionView", new Animation(v => NoInterNetConnectionView.IsVisible = false, 0, 1), 1, 1, null);
                }
            }
            catch (Exception)
            {

            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Show Tournament Watcher
        /// </summary>
        /// <param name="IsWatcher"></param>
        public void IsShowTournamentWatcher(bool IsWatcher)
        {
            try
            {
                // Passes the watcher state straight to the menu control, which adjusts itself for
                // tournament watchers.
                PlayerMenuControl.IsTournamentWatcher(IsWatcher);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameTable - IsShowTournamentWatcher" + e.Message.ToString() + e.StackTrace);
            }
        }
        /// <summary>
        /// Set Default Sponsor Size
        /// </summary>
        /// <param name="Exists"></param>
        public void SetDefaultSponserSize(bool Exists)
        {
            try
            {
                if (Exists)
                {
                    // When a sponsor exists, only iOS is resized, to 246 by 100. Other platforms
                    // keep whatever size the logo already has.
                    if (Device.RuntimePlatform == "iOS")
                    {
                        SponserLogo.WidthRequest = 246;
                        SponserLogo.HeightRequest = 100;
                    }
                }
                else
                {
                    // With no sponsor, every platform gets 160 by 82.
                    SponserLogo.WidthRequest = 160;
                    SponserLogo.HeightRequest = 82;
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error GameTable - SetDefaultSponserSize" + e.Message.ToString() + e.StackTrace);
            }
        }
        #endregion Public Methods
    }
}
