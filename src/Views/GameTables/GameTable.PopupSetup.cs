/*
 * Applies the table's game-type flags to the ten seat controls, creates the table's popup objects
 * and wires their events, and turns a settings-popup click into one batch of text commands for the
 * server. The methods share page state: flags such as IsOmahaTable and IsTourney, the popup
 * fields, and the socket client on objGameTablesViewModel. AddPopups must run before the settings
 * handler can fire, because the handler reads its values from ObjTableSettingPopup, which
 * AddPopups creates and subscribes. SetGameTypeToPlayerControl only copies the current flags, so
 * it needs to run again after those flags change.
 */
using System;
using Newtonsoft.Json;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using TelviVia.Views.Chat;
using TelviVia.Views.GameTables.SubViews;
using TelviVia.ViewModels.GameTables;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;
using MR.Gestures;
using Lottie.Forms;
using TelviVia.Views.GlobalTournaments;

namespace TelviVia.Views.GameTables
{
    public partial class GameTable : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Each flag goes to all ten seats in turn, Player1 through Player10. If an assignment
        /// throws, for example because a seat's OBJPlayerModel is null, the exception is logged and
        /// every later assignment in the method is skipped.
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

                // The 5, 6 and 7 card flags are copied independently of IsOmaha and of each other,
                // so this method does not make them mutually exclusive.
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

                // This block runs after the IsOmaha assignments above, so it can only turn IsOmaha
                // on. With IsOmahaTable false and IsOmahaTourney true, every seat ends with
                // IsOmaha true. With IsOmahaTourney false, the IsOmahaTable value stays.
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
                // The failure is only logged. Callers get no signal, and the seats may be left
                // partly updated.
                ModCommon.TraceLog(String.Format("GameTable - SetGameTypeToPlayerControl() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Each call creates new instances and overwrites the popup fields. Handlers attached to
        /// earlier instances are not removed here.
        /// </summary>
        public void AddPopups()
        {
            try
            {
                // The settings popup is built with the RIT and tourney flags. Its button event
                // drives the command batch sent in ObjTableSettingPopup_OnButtonClickEvent.
                ObjTableSettingPopup = new GameTableSettingPopup(IsRITTable ,IsTourney);
                ObjTableSettingPopup.OnButtonClickEvent += ObjTableSettingPopup_OnButtonClickEvent;

                ObjChatBox = new ChatBox();
                ObjChatBox.ChatCommand += SendChatToServer;

                ObjPlayerHandHistory = new PlayerHandHistory();

                ObjShowOwnProfileData = new ShowOwnProfileData();
                // The own-profile, other-profile, fold-check and exit popups all pass their
                // commands to the shared All_PopupCommand dispatcher.
                ObjShowOwnProfileData.PopupCommand += (obj) => All_PopupCommand(obj);

                ObjShowOtherProfileData = new ShowOtherProfileData();
                ObjShowOtherProfileData.PopupCommand += (obj) => All_PopupCommand(obj);

                ObjFoldCheckPopup = new FoldCheckPopup();
                ObjFoldCheckPopup.PopupCommand += (obj) => All_PopupCommand(obj);

                // Only one of the two info popups is created per call, chosen by IsTourney. The
                // other field is not assigned by this call.
                if (IsTourney)
                {
                    ObjTourneyInfo = new TourneyInfo();
                }
                else
                {
                    ObjgameTableInfoPopup = new GameTableInfoPopup();
                }

                // These two are created on every call, whatever the table mode.
                ObjplayerRealtimeResult = new PlayerRealtimeResult();
                ObjrunningTourneyInfo = new RunningTourneyInfo();

                ObjTableExitPopup = new TableExitPopup();
                ObjTableExitPopup.PopupCommand += (obj) => All_PopupCommand(obj);
            }
            catch (Exception ex)
            {
                // If construction fails partway, the fields set before the failure keep their new
                // instances and the rest keep their old values.
                ModCommon.TraceLog(String.Format("GameTable - AddPopups() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// ActionType and ActionValue are ignored. Every click resends the full current settings
        /// state. Each command is one newline-terminated line with tab-separated fields. For
        /// example, with straddle on, auto post blind on and auto reload off, the batch is
        /// "STRADDLE\ttrue\n", then the AUTOMUCK line, then "AUTOPOSTBLINDON\t&lt;email&gt;\n",
        /// then "RELOADCHKFALSE\n".
        /// </summary>
        void ObjTableSettingPopup_OnButtonClickEvent(string ActionType, double ActionValue)
        {
            try
            {
                string strCommand = string.Empty;

                // This line assigns rather than appends, so it starts a fresh batch. The straddle
                // value is written as lowercase "true" or "false".
                strCommand = String.Format("STRADDLE\t{0}\n", (ObjTableSettingPopup.IsStraddle ? "true" : "false"));
                // AUTOMUCK is sent as the text its ToString gives, not through the lowercase
                // mapping used for straddle.
                strCommand += String.Format("AUTOMUCK\t{0}\t{1}\n", App.objMainUserViewModel.UserEmail, ObjTableSettingPopup.AUTOMUCK.ToString());

                if (ObjTableSettingPopup.IsAutopPostBlind)
                {
                    strCommand += String.Format("AUTOPOSTBLINDON\t{0}\n", App.objMainUserViewModel.UserEmail);
                }
                else
                {
                    strCommand += String.Format("AUTOPOSTBLINDOFF\t{0}\n", App.objMainUserViewModel.UserEmail);
                }

                if (ObjTableSettingPopup.IsAutoReloadCredit)
                {
                    strCommand += String.Format("RELOADCHK\n");
                }
                else
                {
                    strCommand += String.Format("RELOADCHKFALSE\n");
                }

                // All the commands go out in one SendCommand call. If SendCommand is null, the
                // batch is dropped without any log entry.
                if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                {
                    objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(strCommand);
                }

                // The local vibration setting is applied whether or not the batch was sent.
                PlayerActionButton.SetSoundSettings(ObjTableSettingPopup.IsVibrationOnturn);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(String.Format("GameTable - ObjTableSettingPopup_OnButtonClickEvent() {0} {1}", ex.Message, ex.StackTrace));
            }
        }
    }
}
