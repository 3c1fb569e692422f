/*
 * Runs a given action again and again on a fixed interval, from Start until Stop or ReleaseMemory.
 * It wraps a System.Timers.Timer with AutoReset on, so the Elapsed handler fires on a pool thread
 * at every interval. When the caller asks, the handler hands the action to the main thread
 * instead. Exceptions thrown by the action are logged with the timer's name rather than left to
 * escape the handler.
 */
using System;
using System.Timers;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// A repeating timer that runs its action every interval from Start until Stop.
    /// </summary>
    public class SharedTimer
    {
        Timer objTimer;
        readonly Action TimerAction;
        readonly string TimerName;

        public SharedTimer(TimeSpan interval, Action action) : this(interval, action, false, "")
        {
        }

        public SharedTimer(TimeSpan interval, Action action, bool isRunOnMainThread, string name)
        {
            TimerAction = action;
            TimerName = name;
            objTimer = new Timer(interval.TotalMilliseconds);
            objTimer.AutoReset = true;
            // When isRunOnMainThread is set, BeginInvokeOnMainThread only queues the action. An
            // exception it throws later on the main thread is not caught by this try.
            objTimer.Elapsed += (s, e) =>
            {
                try
                {
                    if (isRunOnMainThread)
                        Xamarin.Forms.Device.BeginInvokeOnMainThread(TimerAction);
                    else
                        TimerAction();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error SharedTimer " + TimerName + " " + ex.Message);
                }
            };
        }

        /// <summary>
        /// Returns this so that construction and start can be chained. After ReleaseMemory the
        /// field is null, so Start and Stop do nothing.
        /// </summary>
        public SharedTimer Start()
        {
            objTimer?.Start();
            return this;
        }

        public void Stop()
        {
            objTimer?.Stop();
        }

        public void ReleaseMemory()
        {
            objTimer?.Stop();
            objTimer?.Dispose();
            objTimer = null;
        }
    }
}
