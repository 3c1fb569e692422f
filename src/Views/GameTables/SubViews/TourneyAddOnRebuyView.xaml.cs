/*
 * Shows a tournament rebuy or add-on offer with a one-second countdown. LoadTourneyAddonRebuyInfo
 * runs on the main thread. It picks the Rebuy or Add on panel from HeaderText, fills the labels,
 * sets countdown from TotalTime and starts a System.Timers.Timer. That timer's UpdateTime handler
 * counts down and posts the TimerCount text back to the main thread. Button handlers raise
 * PopupCommand with a one-element string command, and all of them except Deposit then call
 * ClosePopup, which hides the view and drops the timer so the next load builds a new one.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.UtilityClasses;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using TelviVia.Models;
using TouchEffect;
using TouchEffect.EventArgs;

namespace TelviVia.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyAddOnRebuyView : ContentView
    {
        /// <summary>
        /// Raised with a single-element array naming the chosen action ("REBUYBREAK1",
        /// "REBUYBREAK2", "ADDON" or "DEPOSIT"); each raise checks for a null handler first.
        /// </summary>
        public event TelviVia.Views.CocossharpGameTable.POPUPPAGES.PopupCommandDelegate PopupCommand;
        public TourneyAddOnRebuyView()
        {
            // The view is its own binding context, so XAML bindings resolve to TimerCount,
            // IsVisibleRebuy and IsVisibleAddOn on this instance.
            BindingContext = this;
            InitializeComponent();
            IsVisibleRebuy = false;
            IsVisibleAddOn = false;
        }
        /// <summary>
        /// Replaced on each load; UpdateTime reads its HeaderText on every tick to pick the
        /// countdown text format.
        /// </summary>
        public TournamentRebuyAddOnData ObjTourneyRebuyData = new TournamentRebuyAddOnData();
        public void LoadTourneyAddonRebuyInfo(TournamentRebuyAddOnData ObjTempDataData)
        {
            try
            {
                // The whole body is queued to the main thread, so the caller returns before the
                // view changes and any error inside is only logged.
                Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            // Both panels are hidden first so a panel from an earlier load does
                            // not stay visible; a HeaderText other than "Rebuy" or "Add on" leaves
                            // both hidden with a zero span, yet the timer still starts.
                            IsVisibleRebuy = false;
                            IsVisibleAddOn = false;
                            ObjTourneyRebuyData = ObjTempDataData;
                            // ClosePopup sets _timer to null, so a load after a close needs a
                            // fresh timer here.
                            if (_timer == null)
                            {
                                _timer = new System.Timers.Timer();
                            }
                            // Shows the full TotalTime immediately; the first tick replaces it one
                            // second later.
                            this.TimerCount = string.Format("{0} sec", ObjTourneyRebuyData.TotalTime);
                            var span = new TimeSpan();
                            if (ObjTourneyRebuyData.HeaderText == "Rebuy")
                            {
                                IsVisibleRebuy = true;
                                // The view is reused, so the deactivated state is reset on every
                                // load before being applied again below.
                                lblDeactivateRebuyMsg.IsVisible = false;
                                ImgRebuy1.IsEnabled = true;
                                ImgRebuy2.IsEnabled = true;
                                lblTourneyPopupHeader.Text = ObjTourneyRebuyData.HeaderText;
                                lblEligibleBalanceValue.Text = ObjTourneyRebuyData.EligibleBalance;
                                lblRebuyCostValue.Text = ObjTourneyRebuyData.RubuyCost;
                                lblChipsToAddValue.Text = ObjTourneyRebuyData.ChipsToAdded;
                                lblTotalRebuyValue.Text = ObjTourneyRebuyData.TotalRebuys;
                                // A deactivated rebuy shows its message and disables both rebuy
                                // buttons, but the countdown still runs and closes the popup.
                                if (ObjTourneyRebuyData.IsDeactivateRebuy)
                                {
                                    lblDeactivateRebuyMsg.IsVisible = true;
                                    ImgRebuy1.IsEnabled = false;
                                    ImgRebuy2.IsEnabled = false;
                                }
                                // Convert.ToInt32 throws on a non-numeric TotalTime; the catch
                                // below logs it and the timer is not started for that load.
                                span = TimeSpan.FromSeconds(Convert.ToInt32(ObjTourneyRebuyData.TotalTime));
                            }
                            else if (ObjTourneyRebuyData.HeaderText == "Add on")
                            {
                                IsVisibleAddOn = true;
                                lblTourneyPopupHeader.Text = ObjTourneyRebuyData.HeaderText;
                                lblMessage.Text = "Do you want to buy add on " + ObjTourneyRebuyData.AddOnChips + " chips for " + ObjTourneyRebuyData.AddOnAmount + "?";
                                span = TimeSpan.FromSeconds(Convert.ToInt32(ObjTourneyRebuyData.TotalTime));
                            }
                            // Round-trips the span through an "hh:mm:ss" string. The hour field
                            // holds only 0–23, so any whole days in TotalTime are dropped. For
                            // example, 90 seconds becomes "00:01:30" and then a countdown of 1
                            // min 30 s.
                            countdown = TimeSpan.ParseExact(span.ToString("hh\\:mm\\:ss"), @"hh\:mm\:ss", System.Globalization.CultureInfo.InvariantCulture);
                            _timer.Interval = 1000;
                            // Detaching before attaching keeps a single UpdateTime subscription on
                            // a reused timer, so repeated loads do not count down twice per tick.
                            _timer.Elapsed -= UpdateTime;
                            _timer.Elapsed += UpdateTime;
                            _timer.Start();
                        }
                        catch (Exception Ex)
                        {
                            ModCommon.TraceLog("Error TourneyAddOnRebuyView " + Ex.Message.ToString());
                        }
                    });
            }
            catch (Exception)
            {
            }


        }
        /// <summary>
        /// Countdown text shown by the view; starts as "0" and is set from
        /// LoadTourneyAddonRebuyInfo and from UpdateTime via the main thread.
        /// </summary>
        public static readonly BindableProperty TimerCountProperty = BindableProperty.Create(nameof(TimerCount),
           typeof(string),
           typeof(TelviVia.Views.GameTables.SubViews.TourneyAddOnRebuyView),
           "0",
           BindingMode.OneWay);

        public string TimerCount
        {
            get { return (string)GetValue(TimerCountProperty); }
            set { SetValue(TimerCountProperty, value); }
        }



        /// <summary>
        /// Set true by LoadTourneyAddonRebuyInfo only when HeaderText is "Rebuy"; IsVisibleAddOn
        /// below is the counterpart for "Add on".
        /// </summary>
        public static readonly BindableProperty IsVisibleRebuyProperty = BindableProperty.Create(nameof(IsVisibleRebuy),
           typeof(bool),
           typeof(TelviVia.Views.GameTables.SubViews.TourneyAddOnRebuyView),
           false,
           BindingMode.OneWay);

        public bool IsVisibleRebuy
        {
            get { return (bool)GetValue(IsVisibleRebuyProperty); }
            set { SetValue(IsVisibleRebuyProperty, value); }
        }
        public static readonly BindableProperty IsVisibleAddOnProperty = BindableProperty.Create(nameof(IsVisibleAddOn),
         typeof(bool),
         typeof(TelviVia.Views.GameTables.SubViews.TourneyAddOnRebuyView),
         false,
         BindingMode.OneWay);

        public bool IsVisibleAddOn
        {
            get { return (bool)GetValue(IsVisibleAddOnProperty); }
            set { SetValue(IsVisibleAddOnProperty, value); }
        }

        /// <summary>
        /// Created here and again lazily in LoadTourneyAddonRebuyInfo after ClosePopup has nulled
        /// it.
        /// </summary>
        System.Timers.Timer _timer = new System.Timers.Timer();
        /// <summary>
        /// Remaining time; written on the main thread at load and on the timer thread at each tick.
        /// </summary>
        TimeSpan countdown;
        /// <summary>
        /// Runs on the System.Timers.Timer callback thread, once per second, and counts countdown
        /// down by one second each tick.
        /// </summary>
        private void UpdateTime(object sender, EventArgs e)
        {
            try
            {
                countdown = countdown.Subtract(TimeSpan.FromSeconds(1));
                if (ObjTourneyRebuyData.HeaderText == "Rebuy")
                {
                    // Rebuy shows only the seconds field, so 1 min 30 s left displays "30 sec";
                    // Add on shows "01:30 sec" for the same time.
                    string count = countdown.ToString("ss") + " sec";
                    // The text is built before posting so the lambda carries this tick's value,
                    // and the bindable property is only set on the main thread.
                    Device.BeginInvokeOnMainThread(() => TimerCount = count);
                }
                else
                {
                    string count = countdown.ToString("mm\\:ss") + " sec";
                    Device.BeginInvokeOnMainThread(() => TimerCount = count);
                }
                // Only minutes and seconds are checked; starting from 00:00:02, the second tick
                // reaches 00:00:00 and closes the popup.
                if (countdown.Minutes == 0 && countdown.Seconds == 0)
                {
                    ClosePopup();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-UpdateTime " + ex.Message.ToString());
            }

        }
        private void OnBtnRebuy1(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (PopupCommand != null)
                {
                    // Rebuy commands are sent without any balance check here, unlike the add-on
                    // path.
                    PopupCommand(new string[1] { "REBUYBREAK1" });
                }
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnRebuy1 " + ex.Message.ToString());
            }
        }

        private void OnBtnRebuy2(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (PopupCommand != null)
                {
                    PopupCommand(new string[1] { "REBUYBREAK2" });
                }
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnRebuy2 " + ex.Message.ToString());
            }
        }
        private void OnBtnAddOn(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // AddOnAmount is parsed as a double each click; with 500 chips and "500" the
                // add-on goes through, while a non-numeric amount throws and is only logged.
                if (App.objMainUserViewModel.PlayerChip >= Convert.ToDouble(ObjTourneyRebuyData.AddOnAmount))
                {
                    if (PopupCommand != null)
                    {
                        PopupCommand(new string[1] { "ADDON" });
                    }
                    ClosePopup();
                }
                else
                {
                    // On too few chips the popup stays open and the countdown keeps running, so
                    // Deposit can still be used.
                    CustomToast.ShortMessage("You do not have enough chips for ADD ON. Please click on Deposit to add funds for ADD ON");

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnAddOn " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Deposit raises its command but leaves the popup open and the timer running.
        /// </summary>
        private void OnBtnDeposit(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (PopupCommand != null)
                {
                    PopupCommand(new string[1] { "DEPOSIT" });
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnDeposit " + ex.Message.ToString());
            }
        }
        private void OnBtnClosePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnClosePopup " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Callable from button handlers and from the timer thread, so the work is marshalled to
        /// the main thread. Stopping and nulling the timer ends the ticks and makes the next
        /// LoadTourneyAddonRebuyInfo create a new timer.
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
                        if (_timer != null)
                        {
                            _timer.Stop();
                        }
                        _timer = null;
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error TourneyAddOnRebuyView-ClosePopup INNER " + ex.Message.ToString());
                    }
                });

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyAddOnRebuyView-ClosePopup " + ex.Message.ToString());
            }
        }
    }
}
