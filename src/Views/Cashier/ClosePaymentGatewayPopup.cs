/*
 * Shows a yes/no popup about closing the payment gateway. Yes removes the popup and then raises
 * PopupClose so the caller can react; No and the close control only remove it. Removal depends on
 * IsPageOpen, which the caller must set to true after showing the page. OnDisappearing resets that
 * flag and drops the content.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using TouchEffect.EventArgs;
using TelviVia.LanguageHelpers;


using static TelviVia.UtilityClasses.AnimationCLS;
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using TelviVia.Views.CocossharpGameTable;

namespace TelviVia.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosePaymentGatewayPopup : PopupPage
    {
        /// <summary>
        /// Must be true for ClosePopup to do anything; OnDisappearing sets it back to false.
        /// </summary>
        public bool IsPageOpen;

        #region "Event Declaration"
        public event CocossharpGameTable.POPUPPAGES.PopupCloseDelegate PopupClose;
        #endregion

        public ClosePaymentGatewayPopup()
        {
            InitializeComponent();
        }

        async void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The popup is removed before PopupClose is raised, so handlers run once it is off
                // the stack.
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup OnBtnYes " + ex.Message);
            }
        }

        async void OnBtnNo(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup OnBtnNo " + ex.Message);
            }
        }

        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }

        public async Task ClosePopup()
        {
            try
            {
                // The stack check avoids removing a page that was already taken off or never
                // pushed.
                if (IsPageOpen == true)
                {
                    if (PopupNavigation.Instance.PopupStack.Contains(this) == true)
                    {
                        await PopupNavigation.Instance.RemovePageAsync(this);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup-ClosePopup " + ex.Message);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the back press as not handled, leaving it to the default
            // handling.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Clearing Content means a shown-again instance has nothing to display, so a closed
            // popup needs a new instance.
            this.Content = null;
        }
    }
}
