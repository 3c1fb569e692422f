/*
 * A popup lists a player's pending withdrawal transactions and lets the player cancel one. Tapping
 * a row's image stores that row and opens a confirmation popup. When that popup raises PopupClose,
 * OnConfirmCancel sends a CancelPendingRequest web call built from the stored row's ids. A
 * non-null response shows a success toast, raises RefreshWithdrawTab and closes this popup;
 * otherwise an error toast is shown. IsInProcess is a two-way bindable flag that stays true while
 * the call runs.
 */
using Newtonsoft.Json;
using TelviVia.LanguageHelpers;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using TelviVia.Views.CommanPages;
using TelviVia.WebCall;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

namespace TelviVia.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelWithdrawRequest : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Registered under the name "IsInProcess" with default false, so XAML bindings to
        /// IsInProcess reach this store whatever the static field is called.
        /// </summary>
        public static readonly BindableProperty TableDefaultBackgroundProperty = BindableProperty.Create("IsInProcess", typeof(bool), typeof(CancelWithdrawRequest), false, BindingMode.TwoWay);
        public bool IsInProcess
        {
            get { return (bool)GetValue(TableDefaultBackgroundProperty); }
            set { SetValue(TableDefaultBackgroundProperty, value); }
        }

        // ---------- ------------------------------ -------------------------------- RefreshWithdrawTab(delegate)

        public event RefreshWithdrawTabDelegate RefreshWithdrawTab;

        // ---------------------------------------------------------------------------- Global Object
        PendingTransList ObjPendingTransList;

        /// <summary>
        /// Cleared in OnDisappearing; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen = false;
        // ---------------------------------------------------------------------------- Class Constructor
        public CancelWithdrawRequest(PlayerPendingTransactions ObjPendingWithdrawTrans)
        {
            // Set before InitializeComponent so bindings created from the XAML resolve against
            // this page, including IsInProcess.
            BindingContext = this;

            InitializeComponent();

            // This is the named list control from the XAML, not the PendingTransList type. Each
            // row's bound item becomes the BindingContext that OnCancelRequest reads from the
            // tapped image.
            PendingTransList.ItemsSource = ObjPendingWithdrawTrans.ObjPendingTransactions;
        }

        // ---------------------------------------------------------------------------- Close Popup
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        // ---------------------------------------------------------------------------- Cancel Request
        private void OnCancelRequest(object sender, EventArgs e)
        {
            try
            {
                // Cleared first so that a failed cast below leaves no earlier row selected for
                // cancellation.
                ObjPendingTransList = null;
                // The sender must be an Image inside a list row. Any other sender throws an
                // InvalidCastException, which the catch logs.
                ObjPendingTransList = (PendingTransList)((Image)sender).BindingContext;

                if(ObjPendingTransList != null)
                {
                    ShowConfirmationoPopup();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest OnCancelRequest " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        // ---------------------------------------------------------------------------- Show Confirmationo Popup
        ConfirmationPage ObjConfirmationPage;
        public async void ShowConfirmationoPopup()
        {
            try
            {
                // Returns early while the previous confirmation page still reports IsPageOpen, so
                // repeated taps do not push duplicate confirmations.
                if (ObjConfirmationPage != null && ObjConfirmationPage.IsPageOpen)
                    return;

                ObjConfirmationPage = new ConfirmationPage();
                ObjConfirmationPage.IsPageOpen = true;
                // The handler is attached to each new ConfirmationPage instance, so confirming
                // cancels whichever row ObjPendingTransList holds at that moment.
                ObjConfirmationPage.PopupClose += OnConfirmCancel;
                await PopupNavigation.Instance.PushAsync(ObjConfirmationPage);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest ShowConfirmationoPopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }


        // ---------------------------------------------------------------------------- On Confirm Cancel
        public async Task OnConfirmCancel()
        {
            try
            {
                // Set before the web call and reset only after the response is handled, so bound
                // UI can show progress for the whole request.
                IsInProcess = true;

                CancelPendingRequestFilter ObjCancelPendingRequestFilter = new CancelPendingRequestFilter
                {
                    SkinId = App.objMainUserViewModel.SkinID,
                    RequestId = ObjPendingTransList.RequestId,
                    TransactionId = ObjPendingTransList.TransId,
                    NickName = App.objMainUserViewModel.UserEmail,
                    IPAddress = ModCommon.MyIPAddress
                };

                // Any non-null deserialized value counts as success; its content is never
                // inspected. A JSON null gives null and takes the error branch, while a null
                // string makes DeserializeObject throw, which goes to the catch.
                var Response = JsonConvert.DeserializeObject(await WebServiceCall.GetDataFromAPI("CancelPendingRequest", ObjCancelPendingRequestFilter));

                // -------- Record Found
                if (Response != null)
                {                   
                    CustomToast.ShortMessage("Withdrawal Request cancelled.");
                    // Raised before closing so the owner can reload its withdrawal list while the
                    // popup is still being removed.
                    RefreshWithdrawTab?.Invoke();
                    ClosePopup();
                }
                else // -------- Record Not Found
                {               
                    CustomToast.ShortMessage("Something went wrong, Please try again!!");
                }

                // Reached only when no exception is thrown; a failing call clears IsInProcess in
                // the catch below.
                IsInProcess = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest OnConfirmCancel " + ex.Message.ToString() + ex.StackTrace);
                IsInProcess = false;
                CustomToast.ShortMessage("Something went wrong, Please try again!!");
            }
        }
        // ---------------------------------------------------------------------------- Close popup
        public void ClosePopup()
        {
            try
            {
                // The stack check makes repeated calls harmless; for example, the close button
                // after a successful cancel removes nothing twice.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest ClosePopup " + ex.Message.ToString());
            }
        }

        // ---------------------------------------------------------------------------- Override
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Resets the flag whenever the popup leaves the screen, whether through ClosePopup or
            // another route.
            IsPageOpen = false;
        }
    }
}
