/*
 * Animates side pots to their winners, switches the sit-out/back panel, routes action commands
 * from the server and leaves a table. MoveSidePotToWinner builds one parent Animation with a child
 * per side pot, each in its own overlapping time window, and commits it with OnSidePotMoved as the
 * finish callback. OnActionCMDRecieved reads a string array from the command and either replays a
 * queued pre-play choice or shows the bet bar and action panel. ONBackStateChanged and OnExitTable
 * share the ActionControl panel state, the notify targets and objGameTablesViewModel with the
 * other handlers, and OnExitTable sends its logout and tab-closing messages.
 */
using FFImageLoading;
using FFImageLoading.Transformations;
using Lottie.Forms;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables.SubViews;
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using TouchEffect;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        
        /// <summary>
        /// Each key names a side pot view (1 to 9) and its value goes to GetChipLocation to find
        /// where that pot moves. Entries with a key of 0 or below are not animated.
        /// </summary>
        private async Task MoveSidePotToWinner(Dictionary<int, int> moveSidePotArray)
        {
            try
            {
                // One entry is taken off the count as not animated, so 4 entries give PotCount 3.
                // With 0 or 1 entries nothing is committed and OnSidePotMoved is not called.
                int PotCount = moveSidePotArray.Count() - 1;
                if (PotCount > 0)
                {
                    // Together with the next line the slot is (10 / PotCount) * 0.1, which is 1 /
                    // PotCount of the parent's 0..1 timeline. For example, PotCount 4 gives slot
                    // 0.25.
                    double ToTalAnimationTime = 10d / PotCount;

                    ToTalAnimationTime = ToTalAnimationTime * 0.1;

                    // Each window reaches half a slot into its neighbours, so moves of adjacent
                    // pots overlap.
                    double BufferTime = (ToTalAnimationTime / 2);

                    double FromValue = 0.0;
                    double ToValue = 0.0;
                    Animation MyAnimation = new Animation();

                    if (moveSidePotArray.Count > 1)
                    {
                        foreach (var EachPot in moveSidePotArray)
                        {
                            // Skipped keys do not advance ToValue. A key above 9 still advances
                            // it, because the increment comes before the switch and default does
                            // nothing.
                            if (EachPot.Key > 0)
                            {
                                FromValue = ToValue;
                                ToValue += ToTalAnimationTime;
                                // Trace for slot 0.25 and buffer 0.125: the first pot gets 0 to
                                // 0.375, the second 0.125 to 0.625, and the fourth 0.625 to 1.0,
                                // because the end is clamped to 1.0.
                                double AnimationFrom = FromValue > 0 ? FromValue - BufferTime : 0;
                                double AnimationTo = ((ToValue + BufferTime) > 1.0) ? 1.0 : (ToValue + BufferTime);
                                switch (EachPot.Key)
                                {
                                    // Every case has the same shape and differs only in which
                                    // SidePotN view and HideSidePotN callback it uses, so a new
                                    // pot needs a new case.
                                    case 1:
                                        {
                                            // The chip location is captured by the lambda on the
                                            // next line. Each case block declares its own local,
                                            // so each child animation moves to the location of
                                            // its own pot.
                                            PlayerChipCoOrdinates PotChipLocation = GetChipLocation(EachPot.Value);
                                            // The child callback ignores v and starts a 250 ms
                                            // TranslateTo toward the fixed target on each tick of
                                            // its window.
                                            MyAnimation.Add(AnimationFrom, AnimationTo,
                                                            new Animation((v) => SidePot1.TranslateTo(PotChipLocation.X, PotChipLocation.Y, 250), 0d, 1d));
                                            // Beginning and end are both AnimationTo, so this
                                            // pot's hide callback is tied to the single point
                                            // where its window closes.
                                            MyAnimation.WithConcurrent(new Action<double>(HideSidePot1), 0d, 1d, null, AnimationTo, AnimationTo);
                                            break;
                                        }
                                    case 2:
                                        {
                                            PlayerChipCoOrdinates PotChipLocation = GetChipLocation(EachPot.Value);
                                            MyAnimation.Add(AnimationFrom, AnimationTo,
                                                            new Animation((v) => SidePot2.TranslateTo(PotChipLocation.X, PotChipLocation.Y, 250), 0d, 1d));
                                            MyAnimation.WithConcurrent(new Action<double>(HideSidePot2), 0d, 1d, null, AnimationTo, AnimationTo);
                                            break;
                                        }

                                    case 3:
                                        {
                                            PlayerChipCoOrdinates PotChipLocation = GetChipLocation(EachPot.Value);
                                            MyAnimation.Add(AnimationFrom, AnimationTo,
                                                            new Animation((v) => SidePot3.TranslateTo(PotChipLocation.X, PotChipLocation.Y, 250), 0d, 1d));
                                            MyAnimation.WithConcurrent(new Action<double>(HideSidePot3), 0d, 1d, null, AnimationTo, AnimationTo);
                                            break;
                                        }

                                    case 4:
                                        {
                                            PlayerChipCoOrdinates PotChipLocation = GetChipLocation(EachPot.Value);
                                            MyAnimation.Add(AnimationFrom, AnimationTo,
                                                            new Animation((v) => SidePot4.TranslateTo(PotChipLocation.X, PotChipLocation.Y, 250), 0d, 1d));
                                            MyAnimation.WithConcurrent(new Action<double>(HideSidePot4), 0d, 1d, null, AnimationTo, AnimationTo);
                                            break;
                                        }

                                    case 5:
                                        {
                                            PlayerChipCoOrdinates PotChipLocation = GetChipLocation(EachPot.Value);
                                            MyAnimation.Add(AnimationFrom, AnimationTo,
                                                            new Animation((v) => SidePot5.TranslateTo(PotChipLocation.X, PotChipLocation.Y, 250), 0d, 1d));
                                            MyAnimation.WithConcurrent(new Action<double>(HideSidePot5), 0d, 1d, null, AnimationTo, AnimationTo);
                                            break;
                                        }

                                    case 6:
                                        {
                                            PlayerChipCoOrdinates PotChipLocation = GetChipLocation(EachPot.Value);
                                            MyAnimation.Add(AnimationFrom, AnimationTo,
                                                            new Animation((v) => SidePot6.TranslateTo(PotChipLocation.X, PotChipLocation.Y, 250), 0d, 1d));
                                            MyAnimation.WithConcurrent(new Action<double>(HideSidePot6), 0d, 1d, null, AnimationTo, AnimationTo);
                                            break;
                                        }

                                    case 7:
                                        {
                                            PlayerChipCoOrdinates PotChipLocation = GetChipLocation(EachPot.Value);
                                            MyAnimation.Add(AnimationFrom, AnimationTo,
                                                            new Animation((v) => SidePot7.TranslateTo(PotChipLocation.X, PotChipLocation.Y, 250), 0d, 1d));
                                            MyAnimation.WithConcurrent(new Action<double>(HideSidePot7), 0d, 1d, null, AnimationTo, AnimationTo);
                                            break;
                                        }

                                    case 8:
                                        {
                                            PlayerChipCoOrdinates PotChipLocation = GetChipLocation(EachPot.Value);
                                            MyAnimation.Add(AnimationFrom, AnimationTo,
                                                            new Animation((v) => SidePot8.TranslateTo(PotChipLocation.X, PotChipLocation.Y, 250), 0d, 1d));
                                            MyAnimation.WithConcurrent(new Action<double>(HideSidePot8), 0d, 1d, null, AnimationTo, AnimationTo);
                                            break;
                                        }

                                    case 9:
                                        {
                                            PlayerChipCoOrdinates PotChipLocation = GetChipLocation(EachPot.Value);
                                            MyAnimation.Add(AnimationFrom, AnimationTo,
                                                            new Animation((v) => SidePot9.TranslateTo(PotChipLocation.X, PotChipLocation.Y, 250), 0d, 1d));
                                            MyAnimation.WithConcurrent(new Action<double>(HideSidePot9), 0d, 1d, null, AnimationTo, AnimationTo);
                                            break;
                                        }

                                    default: break;
                                }
                            }
                        }
                    }
                    // The 16 ms rate and a length of PotCount * 700 ms give 2100 ms for PotCount
                    // 3. Easing applies to the whole timeline, so the windows get compressed or
                    // stretched unevenly.
                    MyAnimation.Commit(this, "MoveSidePotToWinner",
                                        16,
                                        Convert.ToUInt32((PotCount) * 700),
                                        Easing.CubicInOut,
                                        OnSidePotMoved
                                       );
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, and OnSidePotMoved does not run when the animation was
                // never committed.
                ModCommon.TraceLog("Error MoveSidePotToWinner " + ex.Message + ex.StackTrace);
            }

        }

        /// <summary>
        /// True moves the player to sit-out and shows IAMBACKPANEL; false clears the sit-out flag
        /// and hides the panel.
        /// </summary>
        public async Task ONBackStateChanged(bool isSitoutSate)
        {
            try
            {
                // This check has to run before the panel type is overwritten below, because the
                // SITBACK notice depends on the panel that is showing before this call.
                if (ActionControl.ControlPNLType == GameActionPanel.SITBACKPANEL)
                {
                    this.objBaseGameTable?.NotifyPlayerControl(0, "SITBACK", "");
                    objGameTablesViewModel.isStandup = false;
                }

                if (isSitoutSate)
                {
                    // Any live action or pre-play controls and the bet bar are hidden before the
                    // sit-out panel takes over.
                    this.objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", "");
                    this.objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", "");
                    ShowHideBetBar(false);
                    ActionControl.IsPlayerSitout = true;
                    ActionControl.ControlPNLType = GameActionPanel.IAMBACKPANEL;
                }
                else
                {
                    ActionControl.IsPlayerSitout = false;
                    ActionControl.ControlPNLType = GameActionPanel.HIDEPANEL;
                }
 
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ONBackStateChanged " + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Data[2] holds the button set. Data[16], Data[6] and Data[10] go to the bet bar, and
        /// Data[14] or Data[15] to the action panel. An array that is too short throws, and the
        /// outer catch only logs it.
        /// </summary>
        public async Task OnActionCMDRecieved(CmdEventArgs e)
        {
            try
            {
                string[] Data = e.objCommandDetails;

                // The action panel is hidden first in both branches. The normal branch shows it
                // again through the ACTION notice.
                this.objBaseGameTableAction?.NotifyPlayerControl(0,
                                                                    "HIDECONTROL",
                                                                    "");
                
                // A stored pre-play action or fold-to-any-bet is replayed only when IsPrePlay
                // accepts this command's button set and Data[16]. Otherwise the player gets the
                // live controls.
                if ((!string.IsNullOrEmpty(this.PlayerPrePlayButton.PreplayActionType)
                     || slideUp.IsFoldToAnyBet)
                    && IsPrePlay(Data[2], Data[16]))
                {
                    if (ModCommon.isPrintLogs == "Y")
                        ModCommon.TraceLog(string.Format("PREPLAY CALLED Btns={0} , HandNumber= {1} ",
                                                            Data[2],
                                                            this.objGameTablesViewModel.HandNumber.ToString()));
                    

                    this.objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", "HIDEPREPLAY");
                    ShowHideBetBar(false);

                    // OnButtonClickClicked touches views, so when this runs off the UI thread it
                    // is posted to the main thread and not awaited.
                    if (!MainThread.IsMainThread)
                    {
                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            this.PlayerPrePlayButton.OnButtonClickClicked(this.PlayerPrePlayButton.PreplayActionType, this.PlayerPrePlayButton.PreplayActionValue);
                        });
                    }
                    else
                    {
                        this.PlayerPrePlayButton.OnButtonClickClicked(this.PlayerPrePlayButton.PreplayActionType, this.PlayerPrePlayButton.PreplayActionValue);
                    }
                }
                else
                {
                    try
                    {
                        // Show the Bet Bar
                        if (Data[2] != "F,L")
                        {
                            ShowHideBetBar(true);
                        }

                        // The button set is stored even when the bet bar update below fails.
                        this.ActionButtons = Data[2];

                        // Bet bar values are not recalculated for stake type "BL".
                        if (objTable.StakeType != "BL")
                        {
                            BetBar.ChangeBetBarValues(Data[2], Data[16], Data[6], objGameTablesViewModel.IsPreFlopTable, objGameTablesViewModel.BigBlind, objTable.StakeType, Data[10]);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure here is logged on its own, so the action panel is still shown
                        // below.
                        ModCommon.TraceLog("Error GameTable - No BetBar " + string.Join(",", e.objCommandDetails) + ex.Message + ex.StackTrace);
                    }

                    // Tournaments read index 14 and other games index 15. A non-numeric value
                    // throws into the outer catch, so no action panel appears and IsActionTaken is
                    // not reset.
                    var PotX = IsTourney ? Convert.ToInt32(Data[14]) : Convert.ToInt32(Data[15]);

                    // The offset is applied before the value is sent on as text, so "54000"
                    // becomes "49000".
                    PotX = PotX - 5000;

                    this.objBaseGameTableAction?.NotifyPlayerControl(0, "ACTION", Data[2], Data[16], PotX.ToString(), objGameTablesViewModel.HandNumber.ToString());
                    this.objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", "HIDEPREPLAY");

                    // Panning is turned off while the player has live action controls.
                    AddRemovePanGesture(false);
                }
                
                // Both branches clear the flag, so an action can be taken again for this prompt.
                this.IsActionTaken = false;
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable -  No Action buttons " + string.Join(",", e.objCommandDetails) + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or see its exceptions. Every failure
        /// ends in the catch below.
        /// </summary>
        private async void OnExitTable(bool FromTable)
        {
            try
            {
                // The view model is marked as closing before the logout command goes out.
                objGameTablesViewModel.isCloseApplication = true;
                // The Contains check keeps Remove from running for cards that were never
                // registered or were already removed.
                if (ObjPlayerCards != null && App.PlayerCardsList.Contains(ObjPlayerCards))
                {
                    App.PlayerCardsList.Remove(ObjPlayerCards);
                }

                MessagingCenter.Send<App>(App.Current as App, "ChangeTopHeader");

                // The logout command is tab-separated and ends in a newline: game ID, table ID,
                // user email and seat number. It goes out on the table's own socket.
                objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("LOGGEDOUTPLAYER\t{0}\t{1}\t{2}\t{3}\n", objGameTablesViewModel.GameID, objGameTablesViewModel.tableid, App.objMainUserViewModel.UserEmail, objGameTablesViewModel.MySeatNo));

                if (FromTable)
                {
                    if (!IsTourney)
                        MessagingCenter.Send<App, string>(App.Current as App, "CloseTab", objGameTablesViewModel.tableid.ToString());
                    else
                    {
                        // Tournament tabs are keyed as "TourneyID-tableid", while cash tabs use
                        // only the table ID. A seat number of 0 or below also drops the entry from
                        // the tourney watcher tables.
                        MessagingCenter.Send<App, string>(App.Current as App, "CloseTab", objGameTablesViewModel.TourneyID.ToString()+ "-" + objGameTablesViewModel.tableid.ToString());
                        if (objGameTablesViewModel.MySeatNo <= 0)
                        {
                            MessagingCenter.Send<App, string>(App.Current as App, "RemoveTourneyWatcherTables", objGameTablesViewModel.TourneyID.ToString() + "-" + objGameTablesViewModel.tableid.ToString());
                        }
                    }
                }

                // The credit request uses the main user's socket, not the table socket, and is
                // skipped when that socket has no SendCommand.
                if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                {
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnExitTable Catch Main " + ex.Message + ex.StackTrace);
                // When the exit came from the table and failed, the table view is told to hide
                // itself, so the screen still closes.
                if (FromTable)
                {
                    MessagingCenter.Send<App, bool>(App.Current as App, "ShowTableGameTable", false);
                }
            }
        }

    }
}
