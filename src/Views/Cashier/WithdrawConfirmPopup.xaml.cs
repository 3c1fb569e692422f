/*
 * Shows the figures of one withdrawal request and asks the user to confirm it. The data object
 * comes in through the constructor, and its values are written into the labels each time the page
 * appears. Yes closes the popup and raises PopupConfirm, but only when the eligible amount is
 * above zero. No and the close button close the popup and then raise PopupClose. The back button
 * raises PopupClose without calling ClosePopup.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using TelviVia.LanguageHelpers;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WithdrawConfirmPopup : PopupPage
    {
        public bool IsPageOpen = false;
        private WithdrawConditionsData ObjWithdrawData;
        /// <summary>
        /// Set on the first accepted Yes and never reset, so later Yes taps on this instance return
        /// early and PopupConfirm fires at most once.
        /// </summary>
        private bool isConfirming = false;
        public event PopupCloseDelegate PopupConfirm;
        public event PopupCloseDelegate PopupClose;

        public WithdrawConfirmPopup(WithdrawConditionsData ObjWithdraw)
        {
            InitializeComponent();
            ObjWithdrawData = ObjWithdraw;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            ShowWithdrawDataList();
        }

        public void ShowWithdrawDataList()
        {
            try
            {
                lblWithdrawAmount.Text = "Withdraw Amount : " + ObjWithdrawData.WithdrawAmount;
                lblActualWithdrawAmount.Text = "Eligible Withdraw Amount: " + ObjWithdrawData.ActualWithdraw;
                lblWagerCharge.Text = "Wager Charge : " + ObjWithdrawData.WagerCharge;
                lblAccumWager.Text = "Accumulated Wager : " + ObjWithdrawData.AccumWagere;
                lblExpectedVIP.Text = "Expected VIP Point : " + ObjWithdrawData.ExpectedVIPPoint;
                lblAccumVIP.Text = "Accumulated VIP : " + ObjWithdrawData.AccumVIP;
                lblTDS.Text = "TDS Amount : "+  ObjWithdrawData.TDSAmount;
                // Values are converted from their stored form, so with TotalWithdrawal "500" and
                // TotalDeposit "200" this gives 300 and the label reads "300 = 500 - 200". A value
                // that does not parse throws, which is caught below, and labels set earlier keep
                // their text.
                var winnings = Convert.ToDouble(ObjWithdrawData.TotalWithdrawal)-Convert.ToDouble(ObjWithdrawData.TotalDeposit);
                lblFormulaValues.Text = $"{winnings} = {ObjWithdrawData.TotalWithdrawal} - {ObjWithdrawData.TotalDeposit} ";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ShowWithdrawDataList : " + ex.Message);
            }
        }

        async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The amount is checked before the isConfirming guard, so an eligible amount of
                // "0" shows the toast every time and never sets the flag.
                if (Convert.ToDouble(ObjWithdrawData.ActualWithdraw) > 0)
                {
                    if (isConfirming)
                        return;
                    isConfirming = true;
                    // The popup is removed before listeners run, so a handler that opens another
                    // page does so after this one is gone.
                    await ClosePopup();
                    PopupConfirm?.Invoke();
                }
                else
                    CustomToast.ShortMessage("Eligible withdraw amount must be greater than zero!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnYes " + ex.Message.ToString());
            }
        }
        async void OnBtnNo(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnNo " + ex.Message.ToString());
            }
        }

        async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        public async Task ClosePopup()
        {
            try
            {
                // The stack check skips removal when the page is no longer shown, for example
                // after an earlier close.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    await PopupNavigation.Instance.RemovePageAsync(this, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WithdrawConfirmPopup-ClosePopup " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Returning false leaves the press unhandled by this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            PopupClose?.Invoke();
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Detaches the visual tree once the popup has left the screen.
            Content = null;
        }
    }
}
