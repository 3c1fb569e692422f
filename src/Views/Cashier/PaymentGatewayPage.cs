/*
 * Shows a deposit's payment gateway in a HybridWebView, under a close icon and two labels taken
 * from the PayGatewayDetails. Both the close tap and the hardware back button go to
 * OnCloseGateway, which pushes a ClosePaymentGatewayPopup. That popup's PopupClose handler pops
 * this page with PopModalAsync, so the page must be pushed modally, and then awaits PaymentClosed.
 */
using System;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using TelviVia.Models;
using TelviVia.NativeControls;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.Views.Cashier
{
    /// <summary>
    /// Hosts the payment gateway (HybridWebView) of a deposit; leaving it asks through
    /// ClosePaymentGatewayPopup.
    /// </summary>
    public class PaymentGatewayPage : ContentPage
    {
        public event Func<Task> PaymentClosed;
        private ClosePaymentGatewayPopup ObjClosePaymentGatewayPopup;

        public PaymentGatewayPage(PayGatewayDetails objPayGatewayDetails)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            var close = new Image { Source = "IconClose", HorizontalOptions = LayoutOptions.End };
            close.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnCloseGateway) });
            // FillAndExpand lets the web view take the height left below the icon and labels.
            var gateway = new HybridWebView { objPayGatewayDetails = objPayGatewayDetails, VerticalOptions = LayoutOptions.FillAndExpand };
            Content = new StackLayout
            {
                Children =
                {
                    close,
                    new Label { Text = objPayGatewayDetails.Param4 },
                    new Label { Text = objPayGatewayDetails.ProductInfo + " " + objPayGatewayDetails.TotalAmount },
                    gateway
                }
            };
        }

        protected override bool OnBackButtonPressed()
        {
            OnCloseGateway();
            // Returning true cancels the default back navigation, so the popup is the only way
            // out.
            return true;
        }

        /// <summary>
        /// This is async void because the command and the back-button override cannot await; the
        /// catch keeps its exceptions from escaping.
        /// </summary>
        private async void OnCloseGateway()
        {
            try
            {
                // While the last popup still reports IsPageOpen, another tap or back press does
                // nothing, so popups do not stack.
                if (ObjClosePaymentGatewayPopup != null && ObjClosePaymentGatewayPopup.IsPageOpen)
                    return;
                ObjClosePaymentGatewayPopup = new ClosePaymentGatewayPopup();
                ObjClosePaymentGatewayPopup.IsPageOpen = true;
                ObjClosePaymentGatewayPopup.PopupClose += ClosePaymentGateway_PopupClose;
                await PopupNavigation.Instance.PushAsync(ObjClosePaymentGatewayPopup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PaymentGatewayPage-OnCloseGateway " + ex.Message);
            }
        }

        private async Task ClosePaymentGateway_PopupClose()
        {
            try
            {
                // The page is popped before PaymentClosed runs; if the pop throws, PaymentClosed
                // is not raised.
                await Navigation.PopModalAsync();
                // With several subscribers, awaiting a multicast Func<Task> waits only for the
                // last subscriber's Task.
                if (PaymentClosed != null) await PaymentClosed();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PaymentGatewayPage-ClosePaymentGateway_PopupClose " + ex.Message);
            }
        }
    }
}
