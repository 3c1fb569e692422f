/*
 * Shows a tournament deal popup: a list of players, each with a serial, a name and a payout parsed
 * from a '|'-separated string, and a countdown after which the popup hides itself.
 * LoadTourneyDealInfo fills the list and starts a one-second timer, and its UpdateTime handler
 * lowers the shared countdown field on each tick. The accept, reject and close handlers raise
 * PopupCommand with a command string and then call ClosePopup. ClosePopup hides the view and stops
 * and drops the timer. UI work is posted to the main thread.
 */
using TelviVia;
using TelviVia.UtilityClasses;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyDealDetailsView : ContentView
    {
        /// <summary>
        /// Text shown for the remaining time. The constructor sets BindingContext to this view, so
        /// the XAML binds to this property directly.
        /// </summary>
        public static readonly BindableProperty TimerCountProperty = BindableProperty.Create("TimerCount", typeof(string), typeof(TourneyDealDetailsView), "0", BindingMode.TwoWay);
        public string TimerCount
        {
            get { return (string)GetValue(TimerCountProperty); }
            set { SetValue(TimerCountProperty, value); }
        }


        public static readonly BindableProperty ReadyToDealProperty = BindableProperty.Create("ReadyToDeal", typeof(string), typeof(TourneyDealDetailsView), "0", BindingMode.TwoWay);
        public string ReadyToDeal
        {
            get { return (string)GetValue(ReadyToDealProperty); }
            set { SetValue(ReadyToDealProperty, value); }
        }


        /// <summary>
        /// Subscribers get a one-element array: "ICMACCEPT" from accept, and "ICMDECLINED" from
        /// reject or close. The null-conditional invoke lets a click pass with no subscriber
        /// attached.
        /// </summary>
        public event TelviVia.Views.CocossharpGameTable.POPUPPAGES.PopupCommandDelegate PopupCommand;
        /// <summary>
        /// Shared by LoadTourneyDealInfo, UpdateTime and ClosePopup. ClosePopup sets it to null, so
        /// LoadTourneyDealInfo creates a new one before using it again.
        /// </summary>
        private System.Timers.Timer DealPopupOpenTimer = new System.Timers.Timer();
        private ObservableCollection<DealDataClass> TourneyDealPlayerlist = new ObservableCollection<DealDataClass>();
        /// <summary>
        /// Remaining time, set from PopupTime minus ElapsedTime and lowered by one second on each
        /// tick.
        /// </summary>
        private System.TimeSpan countdown;

        public TourneyDealDetailsView()
        {
             BindingContext = this;
            InitializeComponent();                     
        }              

        /// <summary>
        /// PopupTime and ElapsedTime are in seconds. The work is queued on the main thread, so the
        /// method returns before the list is filled. The list and the timer sit in separate try
        /// blocks, so a parse error still lets the countdown start.
        /// </summary>
        public void LoadTourneyDealInfo(string DealData, int PopupTime, int ElapsedTime)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // Clearing first makes a reload replace the rows rather than append to them.
                    // When DealData is empty, the list stays cleared and ItemsSource is not
                    // assigned.
                    TourneyDealPlayerlist.Clear();
                    if (DealData != "")
                    {
                        string[] strarray = DealData.Split(new char[] { '|' });
                        if (strarray.Length > 0)
                        {
                            for(int i = 0; i < strarray.Length; i++)
                            {
                                // Each '|' entry holds serial, name and payout. The serial ends at
                                // the first ']' or '-' and the payout starts after the last one, so
                                // the name may contain either. With fewer fields this throws, the
                                // catch logs it, and the list stays filled only up to the bad entry.
                                var entry = strarray[i];
                                int first = entry.IndexOfAny(new char[] { ']', '-' });
                                int last = entry.LastIndexOfAny(new char[] { ']', '-' });
                                var str = new string[] { entry.Substring(0, first), entry.Substring(first + 1, last - first - 1), entry.Substring(last + 1) };
                                // The row is yellow when the trimmed name equals the current
                                // user's email, and white otherwise.
                                var rowColor = str[1].Trim() == App.objMainUserViewModel.UserEmail ? "#FFFF00" : "#FFFFFF";
                                TourneyDealPlayerlist.Add(new DealDataClass {
                                    PlayerSrNo = str[0].Trim(),
                                    PlayerName = str[1].Trim(),
                                    PlayerPayout = str[2].Trim(),
                                    PlayerColor = rowColor
                                });
                            }                            
                        }
                        // The view is bound to this same collection instance, so later Clear and
                        // Add calls on it also update the view.
                        TourneyDealPlayerList.ItemsSource = TourneyDealPlayerlist;
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoadTourneyDealInfo[INNER 1]" + ex.Message.ToString() + ex.StackTrace);
                }
                try
                {
                    int timeleft = PopupTime - ElapsedTime;
                    if (DealPopupOpenTimer == null)
                    {
                        DealPopupOpenTimer = new System.Timers.Timer();
                    }
                    // The first text looks like "20 sec", while each tick afterwards shows minutes
                    // and seconds, such as "00:19 sec".
                    TimerCount = string.Format("{0} sec", timeleft);
                    // Goes through an "hh:mm:ss" string and parses it back. Only the hours,
                    // minutes and seconds survive, so any whole days are dropped. For example,
                    // PopupTime 30 and ElapsedTime 10 give 20, which becomes "00:00:20" and then a
                    // 20 second countdown.
                    TimeSpan t = TimeSpan.FromSeconds(Convert.ToInt32(timeleft));
                    countdown = TimeSpan.ParseExact(t.ToString(@"hh\:mm\:ss"), @"hh\:mm\:ss", CultureInfo.InvariantCulture);
                    // Ticks once per second, and each tick removes one second from countdown.
                    DealPopupOpenTimer.Interval = 1000;
                    // Removing before adding keeps a single UpdateTime subscription when the same
                    // timer is reused across loads. Without it, each tick would subtract one
                    // second per subscription.
                    DealPopupOpenTimer.Elapsed -= UpdateTime;
                    DealPopupOpenTimer.Elapsed += UpdateTime;
                    DealPopupOpenTimer.Start();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoadTourneyDealInfo[INNER 2]" + ex.Message.ToString() + ex.StackTrace);
                }
            });                                    
        }

        /// <summary>
        /// Raised on a timer thread, so the update is posted to the main thread. For example, a
        /// countdown of 00:00:01 becomes 00:00:00, the display shows "00:00 sec", and ClosePopup
        /// runs.
        /// </summary>
        private void UpdateTime(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
            try
            {
                countdown = countdown.Subtract(TimeSpan.FromSeconds(1));
                TimerCount = countdown.ToString(@"mm\:ss") + " sec";
                if (countdown.Minutes == 0 && countdown.Seconds == 0)
                {
                    ClosePopup();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo-UpdateTime " + ex.Message.ToString());
            }
            });
            
        }

        /// <summary>
        /// Touch handler for accept: it reports the acceptance first and then hides the popup and
        /// stops the countdown.
        /// </summary>
        void OnBtnAccept(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                PopupCommand?.Invoke(new string[] { "ICMACCEPT" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnAccept "+ ex.Message.ToString()+ ex.StackTrace);
            }
        }

        void OnBtnReject(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                PopupCommand?.Invoke(new string[] { "ICMDECLINED" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnReject " + ex.Message.ToString() + ex.StackTrace);
            }                      
        }

        /// <summary>
        /// The close button sends the same "ICMDECLINED" command as reject, so closing counts as
        /// declining.
        /// </summary>
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                PopupCommand?.Invoke(new string[] { "ICMDECLINED" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Can be called from any thread, because its work is posted to the main thread. The null
        /// check makes a second call, from a button and the countdown together, harmless.
        /// </summary>
        public void ClosePopup()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        this.IsVisible = false;
                        if (DealPopupOpenTimer != null)
                        {
                            DealPopupOpenTimer.Stop();
                        }
                        // Only stops and drops the timer. UpdateTime stays attached to the old
                        // instance, and the next load creates a new timer.
                        DealPopupOpenTimer = null;
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error LoadTourneyDealInfo-ClosePopup INNER "+ ex.Message.ToString());
                    }
                });
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error LoadTourneyDealInfo-ClosePopup " + ex.Message.ToString());
            }
            
        }
    }
}
