/*
 * Shows a popup where a player picks how many chips to move onto a game table, either as a top-up
 * while seated or as the buy-in when taking a seat. When the page appears, LoadCreditSetting reads
 * the caller-supplied ObjCreditBox to bound a range slider between the table limits and the
 * player's balance. Unless the request is manual, it also starts a one-second countdown that pops
 * the popup when it runs out. Each button handler stops that countdown and sends its choice to the
 * owner through PopupCommand as a string array: a tag first (CREDIT, SEATONTABLE or
 * CLOSECREDITPOPUP), then the user's email. OnDisappearing raises PopupClose and drops the page
 * content, and IsShowSeatButton switches between the seat and top-up button sets.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.ActionButton;
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditForm : PopupPage, IDisposable
    {
        /// <summary>
        /// Holds the limits, balances, seat number and IsManually flag for this request. It must be
        /// set before the page appears, because LoadCreditSetting and every button handler read it
        /// without a null check; a null here ends in the logged catch.
        /// </summary>
        public AskCreditData ObjCreditBox;
        /// <summary>
        /// Every close path stops and nulls this timer, and LoadCreditSetting creates a fresh one
        /// when it finds null. Its Elapsed handler runs on a thread-pool thread, not the UI thread.
        /// </summary>
        System.Timers.Timer _timer = new System.Timers.Timer();
        private BigNumberToKMBConverter ObjBigNumberToKMBConverter = new BigNumberToKMBConverter();
        /// <summary>
        /// Time left on the countdown, reduced by one second on each tick in UpdateTime.
        /// </summary>
        private TimeSpan countdown;
        /// <summary>
        /// Countdown length in seconds. The constructor always replaces this default.
        /// </summary>
        private int timeToWait = 30;
        /// <summary>
        /// This class only ever clears it, on each close path; nothing here sets it to true.
        /// </summary>
        public bool IsPageOpen;
        /// <summary>
        /// Chooses between a top-up (CREDIT) and taking a seat (SEATONTABLE) in the min and max
        /// shortcuts, and gates the below-minimum reload in the confirm handler.
        /// </summary>
        public bool IsSeated;
        /// <summary>
        /// Wraps a zero handle with ownsHandle false, so disposing it in Dispose(bool) releases no
        /// native resource.
        /// </summary>
        readonly SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);

        /// <summary>
        /// Popup close Event
        /// </summary>
        public event PopupCloseDelegate PopupClose;
        /// <summary>
        /// Popup Command Event
        /// </summary>
        public event PopupCommandDelegate PopupCommand;

        /// <summary>
        /// Init CreditForm
        /// </summary>
        /// <param name="TimeToWait"></param>
        public CreditForm(int TimeToWait)
        {
            // Stored before the page appears, because LoadCreditSetting reads it from OnAppearing
            // to start the countdown.
            timeToWait = TimeToWait;
            InitializeComponent();
            BindingContext = this;

            // On Android screens 720 wide or narrower, the four balance and stakes labels drop to
            // font size 11. Wider screens keep the XAML sizes.
            if (Device.RuntimePlatform == Device.Android && App.DisplayScreenWidth <= 720)
            {
                lblBalance.FontSize = 11;
                lblAvailabelCredit.FontSize = 11;
                lblStakesHeader.FontSize = 11;
                lblStakes.FontSize = 11;
            }
            // The effect is looked up by its registered name. Only upper-value changes are
            // watched, because the value label shows the upper thumb.
            BlindsRangeSlider.Effects.Add(Effect.Resolve("EffectsSlider.NativeRangeSliderRenderer"));
            BlindsRangeSlider.UpperValueChanged += BlindsRangeSliderOnUpperValueChanged;
        }

        #region --Override functions--
        /// <summary>
        /// OnAppearing PopupPage 
        /// </summary>
        protected override void OnAppearing()
        {
            // A failure while loading is logged, and the popup still shows.
            try
            {
                base.OnAppearing();
                LoadCreditSetting();
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error TableCreditForm " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Load Credit Setting
        /// </summary>
        void LoadCreditSetting()
        {
            try
            {
                BlindsRangeSlider.Margin = new Thickness(20, 0, 25, 0);
                // The slider moves in big-blind steps.
                BlindsRangeSlider.StepValue = (float)ObjCreditBox.BigBlind;
                // Shows the balance with two decimals, e.g. 1234.5 becomes 1234.50.
                lblAvailabelCredit.Text = String.Format("{0:0.00}", ObjCreditBox.Credit);

                // Chips that can still be added before the table holds Max_Limit, e.g. Max_Limit
                // 1000 with TableCredit 200 leaves 800.
                double roomUnderMaxLimit = ObjCreditBox.Max_Limit - ObjCreditBox.TableCredit;
                //Calculate if the credit amount is less than min limit
                bool creditCoversMinimum = false;
                // A balance below Min_Limit is still allowed when, added to the chips already on
                // the table, it reaches Min_Limit. Example: Min_Limit 100, Credit 60 and
                // TableCredit 50 give 110, so the slider is pinned at 60.
                if (ObjCreditBox.Credit < ObjCreditBox.Min_Limit
                    && ObjCreditBox.Credit > 0
                    && (ObjCreditBox.TableCredit + ObjCreditBox.Credit >= ObjCreditBox.Min_Limit)
                    )
                {
                    creditCoversMinimum = true;
                    BlindsRangeSlider.MinimumValue = (float)ObjCreditBox.Credit;
                    BlindsRangeSlider.MaximumValue = (float)ObjCreditBox.Credit;
                    BlindsRangeSlider.LowerValue = (float)ObjCreditBox.Credit;
                    BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Credit;
                }
                // Otherwise every slider value starts pinned at Min_Limit, and the upper end is
                // widened below.
                if (!creditCoversMinimum)
                {
                    BlindsRangeSlider.MinimumValue = (float)ObjCreditBox.Min_Limit;
                    BlindsRangeSlider.MaximumValue = (float)ObjCreditBox.Min_Limit;
                    BlindsRangeSlider.LowerValue = (float)ObjCreditBox.Min_Limit;
                    BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Min_Limit;
                }

                lblMin.Text = TelviVia.UtilityClasses.ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Min_Limit.ToString()));
                lblMax.Text = TelviVia.UtilityClasses.ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Max_Limit.ToString()));

                // The stakes label shows both limits as min/max in the same short form as the
                // limit labels.
                lblStakes.Text = TelviVia.UtilityClasses.ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Min_Limit.ToString())) + "/" + TelviVia.UtilityClasses.ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Max_Limit.ToString()));
                // The upper bound is the smaller of the balance and the room left under Max_Limit.
                // With Min_Limit 100, Max_Limit 1000 and TableCredit 200, Credit 500 gives a range
                // of 100 to 500 with the thumb at 500. With TableCredit 900 the room is 100, so
                // both the maximum and the thumb are 100.
                if (roomUnderMaxLimit > ObjCreditBox.Credit)
                {
                    BlindsRangeSlider.MaximumValue = (float)ObjCreditBox.Credit;
                    BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Credit;
                }
                else
                {
                    BlindsRangeSlider.MaximumValue = (float)roomUnderMaxLimit;
                    BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Min_Limit;
                }
                // A table already at Max_Limit gets an all-zero slider. The min and max shortcuts
                // then reject it through their zero checks.
                if (ObjCreditBox.TableCredit == (ObjCreditBox.Max_Limit))
                {
                    BlindsRangeSlider.MinimumValue = 0;
                    BlindsRangeSlider.MaximumValue = 0;
                    BlindsRangeSlider.UpperValue = 0;
                    BlindsRangeSlider.LowerValue = 0;
                }
                // Shows the starting thumb value; later moves update it through
                // BlindsRangeSliderOnUpperValueChanged.
                lblCurrentSlidervalue.Text = String.Format("{0:0.00} Chips", BlindsRangeSlider.UpperValue);

                // Manual requests get no countdown, so they stay open until a button, a back press
                // or AutoCloseForm closes them.
                if (ObjCreditBox.IsManually == false)
                {
                    if (_timer == null)
                    {
                        _timer = new System.Timers.Timer();
                    }
                    lblTimeSpan.Text = String.Format("{0}s", timeToWait);
                    // Builds a d.hh:mm:ss string, so 30 parses as thirty seconds. The seconds
                    // field accepts only 0 to 59. A larger wait makes Parse throw into the catch,
                    // which leaves the label set but no timer running.
                    countdown = TimeSpan.Parse(String.Format("00.00:00:{0}", timeToWait));
                    _timer.Interval = 1000;
                    // The handler is attached to whichever timer is current. Close paths null the
                    // field, so a later load wires up a new timer rather than adding a second
                    // handler to the old one.
                    _timer.Elapsed += UpdateTime;
                    _timer.Start();
                }
                else
                {
                    lblTimeSpan.Text = "";
                }
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error LoadCreditSetting " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Renew rangeBar Upper Value
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        void BlindsRangeSliderOnUpperValueChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                // Keeps the label in step with the upper thumb, using the same format as the first
                // load.
                lblCurrentSlidervalue.Text = String.Format("{0:0.00} Chips", BlindsRangeSlider.UpperValue);
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error NewTable-BlindsRangeSliderOnUpperValueChanged " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Update lblTimeSpan Value every one second
        /// </summary>
        void UpdateTime(object sender, EventArgs e)
        {
            try
            {
                // Only the count changes on the timer thread; the label and navigation work is
                // passed to the UI thread below.
                this.countdown = this.countdown.Subtract(TimeSpan.FromSeconds(1));
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // The %s format gives just the seconds component as a number, e.g. 29
                        // after the first tick.
                        lblTimeSpan.Text = countdown.ToString(@"%s") + "s";
                        // This checks only the seconds field. With timeToWait 30, the pop-up
                        // closes on the thirtieth tick, when countdown reaches zero.
                        if (countdown.Seconds == 0)
                        {
                            // A timeout acts as a close that sends no command. PopAsync removes
                            // whichever popup is on top of the stack, and PopupClose follows from
                            // OnDisappearing.
                            IsPageOpen = false;
                            _timer.Stop();
                            _timer = null;
                            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                            {
                                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        TelviVia.UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-UpdateTime1 " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-UpdateTime " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Confirm button event
        /// </summary>
        void OnBtnConfirmPopup(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The countdown is stopped before the amount is checked, so a rejected confirm
                // leaves the popup open with the countdown halted.
                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                }
                _timer = null;
                // Rounds the float slider value to two decimals, e.g. 149.999 becomes 150.
                double amount = Math.Round(BlindsRangeSlider.UpperValue, 2);
                // A credit is sent only when the balance covers the amount and the chips on the
                // table are below Max_Limit. A player at Max_Limit gets the "Cannot Buy-In"
                // message.
                if (amount <= ObjCreditBox.Credit && ObjCreditBox.Credit > 0)
                {
                    if (ObjCreditBox.TableCredit < ObjCreditBox.Max_Limit
                        )
                    {
                        // PopupClose is raised here and again by OnDisappearing once the pop
                        // completes, so its handlers may see it twice.
                        PopupCommand?.Invoke(new String[] { "CREDIT", App.objMainUserViewModel.UserEmail, amount.ToString() });
                        PopupClose?.Invoke();
                        if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        }
                    }
                    else
                    {
                        UtilityClasses.CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                    }
                }
                else if (ModCommon.allowBelowMinRealodCredit == "Y" && IsSeated)
                {
                    // Reached when the slider asks for more than the balance. If the below-minimum
                    // reload flag is Y and the player is seated, the whole remaining balance is
                    // sent instead. Example: Credit 40 with the thumb at Min_Limit 100 sends 40.
                    PopupCommand?.Invoke(new String[] { "CREDIT", App.objMainUserViewModel.UserEmail, ObjCreditBox.Credit.ToString() });
                    PopupClose?.Invoke();
                    if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                    }
                }
                else
                {
                    UtilityClasses.CustomToast.ShortMessage("Not enough Chips.");
                    // Records the table credit and the requested amount for a rejected confirm.
                    ModCommon.TraceLog("Table Credit = " + ObjCreditBox.TableCredit.ToString() + " SliderCount= " + amount.ToString());
                }
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-OnBtnConfirmPopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Btn Seat on table event
        /// </summary>
        void OnBtnSeatOnTable(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                }
                _timer = null;
                // Unlike confirm, this amount is not rounded and not compared with the balance or
                // limits here.
                double amount = Convert.ToDouble(BlindsRangeSlider.UpperValue);
                // The seat number goes in as a fourth entry after the amount.
                PopupCommand?.Invoke(new String[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, amount.ToString(), ObjCreditBox.SeatNo.ToString() });
                PopupClose?.Invoke();
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-OnBtnConfirmPopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Close button event
        /// </summary>
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                }
                _timer = null;

                // A plain close sends no command; the owner hears only PopupClose from
                // OnDisappearing.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Close SeatOn Table button event
        /// </summary>
        void OnBtnCloseSeatOnTablePopup(object sender, EventArgs args)
        {
            try
            {
                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                }
                _timer = null;

                // Unlike the plain close, this one sends CLOSECREDITPOPUP with the seat number to
                // the owner.
                PopupCommand?.Invoke(new String[] { "CLOSECREDITPOPUP", App.objMainUserViewModel.UserEmail, ObjCreditBox.SeatNo.ToString() });
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }

            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-OnBtnCloseSeatOnTablePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Close CreditForm Automatically
        /// </summary>
        public void AutoCloseForm()
        {
            try
            {
                // Passed to the UI thread so owners can call it from any thread. The stop and pop
                // then run in sequence with the UI part of UpdateTime's ticks.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsPageOpen = false;
                        if (_timer != null)
                        {
                            _timer.Stop();
                        }
                        _timer = null;
                        PopupClose?.Invoke();
                        if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        }
                    }
                    catch (Exception ex)
                    {

                    }
                });
            }
            catch (Exception ex) { }

        }

        /// <summary>
        /// Show SeatOn Table  button 
        /// </summary>
        public void IsShowSeatButton(bool IsShow)
        {
            try
            {
                // Seat mode shows the seat button with its own close, which sends
                // CLOSECREDITPOPUP. Otherwise the confirm button shows with the plain close. After
                // either branch, exactly one button of each pair is visible.
                if (IsShow)
                {
                    ImgConfirm.IsVisible = false;
                    ImgSeatOnTable.IsVisible = true;
                    ImgClosePopup.IsVisible = false;
                    ImgClosePopupSeatOnTable.IsVisible = true;
                }
                else
                {
                    ImgSeatOnTable.IsVisible = false;
                    ImgConfirm.IsVisible = true;
                    ImgClosePopupSeatOnTable.IsVisible = false;
                    ImgClosePopup.IsVisible = true;

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableCreditForm-IsShowSeatButton " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// OnDisappearing the Current Popup Page
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                }
                _timer = null;
                // Every pop of this page passes through here, including timeouts and back presses,
                // so owners hear of each close.
                PopupClose?.Invoke();
                // With its content dropped the page is empty, so this instance shows nothing if it
                // is pushed again.
                Content = null;

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CreditForm OnDisappearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// On Min amount click, Allowed user to buy minimum amount of credit
        /// </summary>
        void OnMinAmountClick(object sender, EventArgs args)
        {
            try
            {
                // MinimumValue is zero when LoadCreditSetting found the table already at
                // Max_Limit.
                if (BlindsRangeSlider.MinimumValue > 0)
                {
                    if (IsSeated)
                    {
                        // Sends the slider minimum at once, without going through confirm. The pop
                        // then stops the timer through OnDisappearing.
                        PopupCommand?.Invoke(new String[] { "CREDIT", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MinimumValue.ToString() });
                        if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        }
                    }
                    else
                    {
                        // When the player is not seated, the seat request is sent, but the popup
                        // stays open and the countdown keeps running.
                        PopupCommand?.Invoke(new String[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MinimumValue.ToString(), ObjCreditBox.SeatNo.ToString() });
                    }
                }
                else
                {
                    UtilityClasses.CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                }
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-OnMinAmountClick " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// On Max amount value click, Allowed user to buy maximum amount of credit
        /// </summary>
        void OnMaxAmountClick(object sender, EventArgs args)
        {
            try
            {
                if (BlindsRangeSlider.MaximumValue > 0)
                {
                    if (IsSeated)
                    {
                        PopupCommand?.Invoke(new String[] { "CREDIT", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MaximumValue.ToString() });
                        if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                        }
                    }
                    else
                    {
                        // A seat buy-in must lie within the table limits. For example, a pinned
                        // credit of 60 under Min_Limit 100 is rejected here.
                        if (BlindsRangeSlider.MaximumValue >= ObjCreditBox.Min_Limit && BlindsRangeSlider.MaximumValue <= ObjCreditBox.Max_Limit)
                            PopupCommand?.Invoke(new String[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MaximumValue.ToString(), ObjCreditBox.SeatNo.ToString() });
                        else
                            UtilityClasses.CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                    }
                }
                else
                {
                    UtilityClasses.CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                }
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-OnMaxAmountClick " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Handled like the seat close: it stops the countdown, sends CLOSECREDITPOPUP with the
        /// seat number and pops. Returning false means this override does not mark the back press
        /// as handled.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                IsPageOpen = false;
                if (_timer != null)
                {
                    _timer.Stop();
                }
                _timer = null;
                PopupCommand?.Invoke(new String[] { "CLOSECREDITPOPUP", App.objMainUserViewModel.UserEmail, ObjCreditBox.SeatNo.ToString() });
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-OnBtnCloseSeatOnTablePopup " + ex.Message.ToString());
            }
            return false;
        }
        #endregion

        #region  IDisposable Support
        /// <summary>
        /// Makes Dispose(bool) do its work once; later calls return at the check.
        /// </summary>
        private bool disposed = false;
        /// <summary>
        /// The finalizer calls the public Dispose, which passes disposing true. The handle is
        /// therefore disposed during finalization too.
        /// </summary>
        /// <summary>
        /// Takes the popup off the popup stack when it is open there (the table closes its popups
        /// when it goes to the back or closes).
        /// </summary>
        public void Close()
        {
            try
            {
                // Checks membership first and then removes this page itself, unlike the PopAsync
                // calls elsewhere, which remove whatever popup is on top. The removal is not
                // awaited.
                if (System.Linq.Enumerable.Contains(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack, this))
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                TelviVia.UtilityClasses.ModCommon.TraceLog("Error CreditForm-Close " + ex.Message);
            }
        }

        ~CreditForm()
        {
            Dispose();
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose, the finalizer is no longer needed.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {

            if (disposed)
                return;

            if (disposing)
            {

                handle.Dispose();
            }
            disposed = true;
        }
        #endregion

    }
}
