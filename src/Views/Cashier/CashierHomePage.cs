/*
 * Event handlers for a cashier page that route taps into the view model `vm` and into Rg.Plugins
 * popups, covering KYC upload, deposit and withdraw notes, bank selection, withdraw requests and
 * bank document images. Most handlers follow one pattern: disable controls or show the loader,
 * await a `vm` call, push a popup, and subscribe page methods to the popup's events so results
 * come back here. Withdraw state lives in `vm` (loader flag, pending-request flag, bank lists) and
 * in the two popup fields reused across taps. Exceptions are logged through `ModCommon.TraceLog`
 * and not rethrown, since async void handlers cannot report failures to a caller.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using TelviVia.Services;
using TelviVia.UtilityClasses;
using TouchEffect;
using TelviVia.ViewModels.Cashier;
using Rg.Plugins.Popup.Services;
using TelviVia.Models;
using TelviVia.ViewModels.Lobby;


namespace TelviVia.Views.Cashier
{
    public partial class CashierHomePage : global::Xamarin.Forms.ContentPage
    {
        public async void OnKYCButton(object sender, EventArgs args)
        {
            try
            {
                // The three KYC controls are disabled while a popup is being pushed or the tab is
                // switched, so repeated taps during the await do not open a second popup.
                kycButton.IsEnabled = false;
                KYCButtonLbl.IsEnabled = false;
                AddKycImage.IsEnabled = false;

                // Bank status and count choose the path: status "Y" with 2 banks opens the upload
                // popup; status "N", or any other status with fewer than 3 banks, goes to the
                // add-bank tab; status "Y" with 4 banks matches neither condition and shows the
                // toast.
                if (vm.BankStatus == "Y" && vm.BankListCount <= 3)
                {
                    UploadKYCDocument obj = new UploadKYCDocument(vm.KYCStatus);
                    // The popup reports its closing through `OnCloseKYCPopup`, which lets the page
                    // react once the user leaves the upload screen.
                    obj.PopupClose += OnCloseKYCPopup;
                    await PopupNavigation.Instance.PushAsync(obj);
                }
                else if (vm.BankStatus == "N" || vm.BankListCount < 3)
                {
                    SetTabs("ADDBANK");//Addbankdetialtabs
                }
                else
                {
                    CustomToast.ShortMessage("You add bank details first.");
                }

                kycButton.IsEnabled = true;
                KYCButtonLbl.IsEnabled = true;
                AddKycImage.IsEnabled = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-Oncontrol3Popup " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// The string argument tells the shared note popup which note to show; the withdraw handler
        /// below passes a different value to the same popup.
        /// </summary>
        public async void OnInfoImage(object sender, EventArgs args)
        {
            await PopupNavigation.Instance.PushAsync(new CashierDepositNotePopup("CallFromDepositeNote"));
        }
        public async void OnWithdawInfoImage(object sender, EventArgs args)
        {
            await PopupNavigation.Instance.PushAsync(new CashierDepositNotePopup("CallFromWithdrawNote"));
        }
        private async void OnWithdrawMoney(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)///Withdraw Money
        {
            try
            {
                // The loader stays visible for the whole call, including the five-second wait on
                // success, because it is only hidden after that branch finishes.
                vm.IsShowLoadrPage = true;
                BankTransaction tranResponse = await vm.CheckWithdrawCriteria();
                // Success is recognised only by this exact status text; any other value is shown
                // to the user as the failure reason.
                if (tranResponse.STATUS == "Successfull")
                {
                    CustomToast.ShortMessage("Withdraw done successfully with ReferenceId " + tranResponse.REFERENCE);
                    vm.DepositAmount = string.Empty;
                    // After a successful withdraw the button stays disabled for five seconds,
                    // which blocks an immediate second withdraw of the same amount.
                    BtnWithdrawMoney.IsEnabled = false;
                    lblEnterAmount.Text = "";
                    await Task.Delay(TimeSpan.FromSeconds(5));
                    BtnWithdrawMoney.IsEnabled = true;

                }
                else
                {
                    CustomToast.ShortMessage("Withdraw failed " + System.Environment.NewLine + tranResponse.STATUS);
                }

                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                vm.IsShowLoadrPage = false;
                ModCommon.TraceLog("Error Cashier-OnWithdrawMoney " + ex.Message.ToString());
            }
        }
        private async void OnBtnPendingRequest(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                if (vm.IsPendingReqTransExists)
                {
                    // Guard against stacking popups: while the previously created popup still
                    // reports itself open, a second tap returns without creating another.
                    if (ObjCancelWithdrawRequest != null && ObjCancelWithdrawRequest.IsPageOpen)
                        return;

                    ObjCancelWithdrawRequest = new CancelWithdrawRequest(vm.ObjPendingWithdrawTrans);
                    ObjCancelWithdrawRequest.IsPageOpen = true;//to make page open
                    // When the popup asks for a refresh, the page returns to the withdraw tab and
                    // reloads the gateway notes, so the list reflects a cancelled request.
                    ObjCancelWithdrawRequest.RefreshWithdrawTab += () => OnRefreshWithdrawTab();
                    await PopupNavigation.Instance.PushAsync(ObjCancelWithdrawRequest);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage OnBtnPendingRequest " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        /// <summary>
        /// Called back from the cancel-withdraw popup; the tab must be set first so that the notes
        /// are loaded for the withdraw view.
        /// </summary>
        public void OnRefreshWithdrawTab()
        {
            SetTabs("WITHDRAW");
            GetPaymentgatewayNotes();
        }
        private async void OnShowWithdrawConfirmPopup(WithdrawConditionsData ConfirmData)
        {
            try
            {
                // Same open-popup guard as the pending-request popup, keyed on this page's own
                // `ObjWithdrawConfirmPopup` field.
                if (ObjWithdrawConfirmPopup != null && ObjWithdrawConfirmPopup.IsPageOpen)
                    return;

                ObjWithdrawConfirmPopup = new WithdrawConfirmPopup(ConfirmData);
                ObjWithdrawConfirmPopup.IsPageOpen = true;
                ObjWithdrawConfirmPopup.PopupConfirm += WithdrawConfirmation_PopupConfirm;
                ObjWithdrawConfirmPopup.PopupClose += WithdrawConfirmation_PopupClose;

                await PopupNavigation.Instance.PushAsync(ObjWithdrawConfirmPopup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnShowWithdrawConfirmPopup " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Runs when the user confirms in the withdraw popup; the loader covers
        /// `InitializeWithdrawProcess` and is hidden in both the normal and the exception path.
        /// </summary>
        private async Task WithdrawConfirmation_PopupConfirm()
        {
            try
            {
                vm.IsShowLoadrPage = true;
                await vm.InitializeWithdrawProcess();
                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                vm.IsShowLoadrPage = false;
                ModCommon.TraceLog("Error Cashier-WithdrawConfirmation_PopupConfirm " + ex.Message.ToString());
            }
        }
        public async void OnSelectBankImg(object sender, EventArgs args)
        {
            try
            {
                // The bank list must be loaded before the popup is built, because the popup
                // receives `vm.AllBankList` as it stands after this call.
                await vm.ShowBankList();
                BankListPopup bankListPopup = new BankListPopup(vm.AllBankList, "CallFromSelectDepositBank");
                bankListPopup.SelectDepositBankMenuCommand += LoadBankMenuSlide;
                await PopupNavigation.Instance.PushAsync(bankListPopup);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnSelectBankImg " + ex.Message.ToString());
            }
        }
        public async void ForWithdrawBank(object sender, EventArgs args)
        {
            try
            {
                // Withdraw bank controls are disabled while bank details load and the popup is
                // pushed, and the catch block re-enables them if anything throws.
                BtnWithdraw.IsEnabled = false;
                LblWBank.IsEnabled = false;
                LblAccountNumber.IsEnabled = false;
                LblIconWithdraw.IsEnabled = false;

                // The result is kept in `_BankDetailList`, while the popup itself is built from
                // `vm.SavedBankList`.
                _BankDetailList = await vm.GetBankDetails();
                BankListForWithdrawPopup withdrawBankPopup = new BankListForWithdrawPopup(vm.SavedBankList);
                withdrawBankPopup.WithdrawBankMenuCommand += LoadWithdrawBankMenuSlide;
                withdrawBankPopup.DisableAcctNumFieldWithDraw += DisableAcctNumFieldWithDraw;

                await PopupNavigation.Instance.PushAsync(withdrawBankPopup);

                BtnWithdraw.IsEnabled = true;
                LblWBank.IsEnabled = true;
                LblAccountNumber.IsEnabled = true;
                LblIconWithdraw.IsEnabled = true;
            }
            catch (Exception ex)
            {
                BtnWithdraw.IsEnabled = true;
                LblWBank.IsEnabled = true;
                LblAccountNumber.IsEnabled = true;
                LblIconWithdraw.IsEnabled = true;
                ModCommon.TraceLog("Error Cashier-ForWithdrawBank " + ex.Message.ToString());
            }
        }

        public void OnUploadBankDocImageClick(object sender, EventArgs args)
        {
            try
            {
                // The cropper calls `Success` with a file path, and the handling is marshalled to
                // the main thread because it sets view-model properties that the page displays.
                new NativeControls.ImageCropper
                {
                    AspectRatioX = 0,
                    AspectRatioY = 0,
                    Success = (imageFile) =>
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                if (Device.RuntimePlatform == "Android")
                                {
                                    // Only Android checks the size: the file is read once for its
                                    // byte count and again below for its contents if `GetFileSize`
                                    // accepts it.
                                    var imageSize = System.IO.File.ReadAllBytes(imageFile).Length;
                                    if (GetFileSize(imageSize))
                                    {
                                        vm.BankDocImg = ImageSource.FromFile(imageFile);
                                        // The stored name is the last segment after '/', so a path
                                        // such as "/storage/docs/bank.jpg" gives "bank.jpg".
                                        var path = imageFile.Split('/');
                                        vm.BankDocPathName = path[path.Length - 1];
                                        vm.BankDocImageArray = System.IO.File.ReadAllBytes(imageFile);
                                    }
                                }
                                else if (Device.RuntimePlatform == "iOS")
                                {
                                    // On iOS the image is accepted without a size check and always
                                    // stored under the fixed name "BankDoc1"; other platforms
                                    // leave the view model unchanged.
                                    vm.BankDocImg = ImageSource.FromFile(imageFile);
                                    vm.BankDocPathName = "BankDoc1";
                                    vm.BankDocImageArray = System.IO.File.ReadAllBytes(imageFile);
                                }

                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error Cashier - OnUploadBankDocImageClick[INNER] " + ex.Message.ToString());
                            }
                        });
                    }
                }.Show(this);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier - OnUploadBankDocImageClick " + ex.Message.ToString());
            }
        }
        public void OnDeleteBankDocImageClick(object sender, EventArgs args)
        {
            try
            {
                // Resets the preview to the placeholder image; the byte array keeps its length but
                // its contents are zeroed in place rather than the reference being cleared.
                vm.BankDocImg = "AddFiles.png";
                if (vm.BankDocImageArray != null)
                    System.Array.Clear(vm.BankDocImageArray, 0, vm.BankDocImageArray.Length);

                vm.BankDocPathName = "";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier - OnDeleteBankDocImageClick " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Wraps the Task-returning check in an async void method so it can be used where a
        /// parameterless handler is expected.
        /// </summary>
        private async void OnActionPendingReq()
        {
            await CheckPendingWithdrawRequests();

        }
        public async Task CheckPendingWithdrawRequests()
        {
            try
            {
                // The flag is cleared before the fetch so that a stale true from a previous check
                // cannot keep the pending button visible.
                vm.IsPendingReqTransExists = false;
                await vm.GetPendingWithdrawRequest();
                if (vm.IsPendingReqTransExists)
                {
                    vm.IsShowPendingWithdrawReqBtn = true;
                    // With a pending request, the withdraw button shrinks to column 2 only,
                    // leaving columns 0 and 1 for the pending-request button; otherwise it spans
                    // all three columns starting at 0.
                    Grid.SetColumn(BtnWithdrawMoney, 2);
                    Grid.SetColumnSpan(BtnWithdrawMoney, 1);
                }
                else
                {
                    vm.IsShowPendingWithdrawReqBtn = false;
                    Grid.SetColumn(BtnWithdrawMoney, 0);
                    Grid.SetColumnSpan(BtnWithdrawMoney, 3);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier - CheckPendingWithdrawRequests " + ex.Message.ToString());
            }
        }

        // Size Of File 
        public bool GetFileSize(double legnth)
        {
            bool isSizeAccepted = true;
            try
            {
                // Files smaller than `MaxLength` are accepted without further checks; larger ones
                // are compared by their ratio to `MaxLength`.
                if (legnth >= MaxLength)
                {
                    // The ratio is rounded to at most two decimals through formatting and parsed
                    // back; a file 3.5 times `MaxLength` gives 3.5 and is rejected, while exactly
                    // 3 times gives 3 and is accepted.
                    var range = Convert.ToDouble(string.Format("{0:##.##}", legnth / MaxLength));
                    if (range > 3)
                    {
                        isSizeAccepted = false;
                        CustomToast.ShortMessage("Please Select Document less than 2 MB");
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-GetFileSize " + ex.Message.ToString());
            }

            // If the calculation throws, the exception is logged and the file is still reported as
            // accepted.
            return isSizeAccepted;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Drops this page's subscriptions to the two App messages, so document-status and
            // bank-detail updates are not handled while the page is off screen.
            MessagingCenter.Unsubscribe<App>(Application.Current, "GetDocumentsStatus");
            MessagingCenter.Unsubscribe<App>(Application.Current, "GetBankDetails");
        }
    }
}
