/*
 * Game-table view-model members that gate work on an IsAnimating flag, run delayed actions, expose
 * bindable table, tournament and emoji state, and run a per-second emoji send countdown. Both
 * timed methods wait on TokenSource.Token, so cancelling that source makes Task.Delay throw; the
 * catch logs the error and the steps after the wait are skipped. ProcessAllCommands is called only
 * after IsAnimating has been set to false. The emoji timer lowers EmojiSendTimeLeft once a second,
 * then raises IsEmojiTimerEnds, resets the count to 180 and stops itself.
 */
using System;
using Xamarin.Forms;
using Newtonsoft.Json;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using System.Threading.Tasks;

namespace TelviVia.ViewModels.GameTables
{
    public partial class GameTablesViewModel : Table
    {
        /// <summary>
        /// The argument is copied straight into IsAnimating, so passing true marks an animation as
        /// running and passing false ends it and calls ProcessAllCommands; nothing is awaited, so
        /// the returned task is already complete.
        /// </summary>
        public async Task SetAnimationDuration(bool IsStop)
        {
            try
            {
                IsAnimating = IsStop;
                if (!IsAnimating)
                {
                    ProcessAllCommands();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"ERROR = GameTableViewModel - SetAnimationDuration(bool IsStop), MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
            }
        }
        /// <summary>
        /// Keeps IsAnimating true for the given milliseconds, then clears it and calls
        /// ProcessAllCommands; for example, 800 keeps the flag set for about 800 ms. If the token
        /// is cancelled during the wait, the flag stays true and ProcessAllCommands is not called.
        /// </summary>
        public async Task SetAnimationDuration(int delay)
        {
            try
            {
                IsAnimating = true;
                await Task.Delay(delay, TokenSource.Token);
                IsAnimating = false;
                ProcessAllCommands();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"ERROR = GameTableViewModel - SetAnimationDuration(int delay), MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
            }
        }

        /// <summary>
        /// Runs the action only after the full delay and only if the token was not cancelled; an
        /// exception thrown by the action is logged here and not passed to the caller.
        /// </summary>
        public async Task DelayActionAsync(int delay, Action action)
        {
            try
            {
                await Task.Delay(delay, TokenSource.Token);
                action.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"ERROR = GameTableViewModel - DelayActionAsync, MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
            }
        }

        #region Properties 
        /// <summary>
        /// The new modifier hides the same-named member of Table, so code that reaches this object
        /// through a Table reference uses the base member and not this backing field.
        /// </summary>
        public new string TableBackground
        {
            get { return _TableBackground; }
            set { SetProperty(ref _TableBackground, value); }
        }

        public string LevelTime
        {
            get { return _LevelTime; }
            set { SetProperty(ref _LevelTime, value); }
        }
        public string TableDealCard
        {
            get { return _TableDealCard; }
            set { SetProperty(ref _TableDealCard, value); }
        }
        public bool IsPreFlopTable
        {
            get { return _IsPreFlopTable; }
            set { SetProperty(ref _IsPreFlopTable, value); }

        }
        public bool IsPlayerChipsVisible
        {
            get { return _IsPlayerChipsVisible; }
            set { SetProperty(ref _IsPlayerChipsVisible, value); }

        }

        public string EmojiMoverSrc1
        {
            get { return _EmojiMoverSrc1; }
            set { SetProperty(ref _EmojiMoverSrc1, value); }
        }

        public string EmojiMoverSrc2
        {
            get { return _EmojiMoverSrc2; }
            set { SetProperty(ref _EmojiMoverSrc2, value); }
        }

        public string EmojiMoverSrc3
        {
            get { return _EmojiMoverSrc3; }
            set { SetProperty(ref _EmojiMoverSrc3, value); }
        }

        public string EmojiMoverSrc4
        {
            get { return _EmojiMoverSrc4; }
            set { SetProperty(ref _EmojiMoverSrc4, value); }
        }

        public string EmojiMoverSrc5
        {
            get { return _EmojiMoverSrc5; }
            set { SetProperty(ref _EmojiMoverSrc5, value); }
        }

        public string EmojiMoverSrc6
        {
            get { return _EmojiMoverSrc6; }
            set { SetProperty(ref _EmojiMoverSrc6, value); }
        }

        public string EmojiMoverSrc7
        {
            get { return _EmojiMoverSrc7; }
            set { SetProperty(ref _EmojiMoverSrc7, value); }
        }

        public string EmojiMoverSrc8
        {
            get { return _EmojiMoverSrc8; }
            set { SetProperty(ref _EmojiMoverSrc8, value); }
        }

        public string EmojiMoverSrc9
        {
            get { return _EmojiMoverSrc9; }
            set { SetProperty(ref _EmojiMoverSrc9, value); }
        }

        public string EmojiMoverSrc10
        {
            get { return _EmojiMoverSrc10; }
            set { SetProperty(ref _EmojiMoverSrc10, value); }
        }
        public string RebuyCount
        {
            get { return _RebuyCount; }
            set { SetProperty(ref _RebuyCount, value); }
        }

        public bool IsTourney
        {
            get { return _IsTourney; }
            set { SetProperty(ref _IsTourney, value); }
        }
        public string SponserLogo
        {
            get { return _SponserLogo; }
            set { SetProperty(ref _SponserLogo, value); }
        }

        public int SeatNoForReserve
        {
            get { return _SeatNoForReserve; }
            set { SetProperty(ref _SeatNoForReserve, value); }
        }

        public string MyRank
        {
            get { return _MyRank; }
            set { SetProperty(ref _MyRank, value); }
        }
        public string TourenyWinnerName
        {
            get { return _TourenyWinnerName; }
            set { SetProperty(ref _TourenyWinnerName, value); }
        }

        public string SponserLink
        {
            get { return _SponserLink; }
            set { SetProperty(ref _SponserLink, value); }
        }
        #endregion

        #region Properties

        public bool IsVisibleGestureAnimation
        {
            get { return _IsVisibleGestureAnimation; }
            set { SetProperty(ref _IsVisibleGestureAnimation, value); }
        }

        public bool IsEmojiTimerEnds
        {
            get { return _IsEmojiTimerEnds; }
            set { SetProperty(ref _IsEmojiTimerEnds, value); }
        }
        /// <summary>
        /// Seconds left before another emoji may be sent; StartEmojiTimer lowers it and sets it
        /// back to 180 when the countdown ends.
        /// </summary>
        public int EmojiSendTimeLeft
        {
            get { return _EmojiSendTimeLeft; }
            set { SetProperty(ref _EmojiSendTimeLeft, value); }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Each call builds and starts a fresh one-second SharedTimer and stores it in
        /// EmojiSendTimer, which the tick callback later uses to stop it.
        /// </summary>
        internal void StartEmojiTimer()
        {
            IsEmojiTimerEnds = false;
            EmojiSendTimer = new SharedTimer(TimeSpan.FromSeconds(1), () =>
             {
                 EmojiSendTimeLeft -= 1;
                 // The countdown ends when the value reaches 1, not 0, so starting from 180 it
                 // finishes after 179 ticks. The equality test only matches if the value is above
                 // 1 when the timer starts.
                 if (EmojiSendTimeLeft == 1)
                 {
                     IsEmojiTimerEnds = true;
                     // Resetting before Stop leaves the full 180 seconds ready for the next
                     // StartEmojiTimer call.
                     EmojiSendTimeLeft = 180;
                     EmojiSendTimer.Stop();
                 }
                 return;
             }).Start();
        }
        #endregion
    }
}
