using Plugin.Media;
using TelviVia.NativeControls;
using TelviVia.UtilityClasses;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.RegularExpressions;
using TelviVia.ViewModels.Cashier;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UploadKYCDocument : PopupPage
    {
        public event PopupCloseDelegate PopupClose;

        private CashierViewModel vm = new TelviVia.ViewModels.Cashier. CashierViewModel();
        private string size;
        Regex RegexAcctName = new Regex("^[a-zA-Z]+$");
        double MaxLength = (1024 * 1024) * 1.0;
        public UploadKYCDocument(dynamic DocStatus)
        {
            // Starts as empty rather than null, so the Length read in PanNumber_TextChanged does
            // not throw on the first change.
            vm.PANCardNumber = "";
            vm.KYCStatus = DocStatus;
            // The binding context is assigned before InitializeComponent, so the XAML bindings
            // resolve against this view model when the page loads.
            this.BindingContext =  vm ;
            InitializeComponent();
            lblPanNo.TextChanged += PanNumber_TextChanged;
            lblAdharNo.TextChanged += AdharNumber_TextChanged;
            vm.Success += () => {
                OnSuccesfullyUpload();
            };

            txt_FirstName.TextChanged += txtFirstName_TextChanged;
            txt_LastName.TextChanged += txtLastName_TextChanged;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            //Set Rules For KYC
            string note = "Player FirstName and LastName should match with Pan Card details.\n";
            note += "PAN must match the PAN linked to Bank account.\n";
            note += "Please upload valid KYC document(s) to process your withdrawal request.\n";
            note += "1.File1 : Scanned copy of Pan Card.\n";
            note += "2.File2 : Scanned copy of Aadhar Card.\n";
            note += "3.Scanned file valid extensions are .jpg and .png\n";
            note += "4.Scanned file size must be less than 2MB.";
            // The note is rebuilt each time the page appears and replaces the previous value.
            vm.KYCNote = note;
        }

        private void OnSuccesfullyUpload()
        {
            try
            {
                // Subscribers are notified before the popup is popped.
                PopupClose?.Invoke();
                OnClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnClosePopup " + ex.Message.ToString());
            }
        }

        private void OnClosePopup()
        {
            try
            {
                // Popping with an empty stack would fail, so the pop is skipped when nothing is
                // shown. PopAsync is not awaited, so errors raised after it starts are not caught
                // here.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnClosePopup " + ex.Message.ToString());
            }
        }

        public void OnDelete1Click(object sender, EventArgs args)
        {
            try
            {
                KYCDocument1.Source = "AddFiles";
                vm.Doc1Path = "";
                if (vm.ImageArray != null)
                {
                    // This zeroes the bytes but keeps the array and its length.
                    Array.Clear(vm.ImageArray, 0, vm.ImageArray.Length);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument - OnDelete1Click " + ex.Message.ToString());
            }
        }
        public void OnDelete2Click(object sender, EventArgs args)
        {
            try
            {
                KYCDocument2.Source = "AddFiles";
                vm.Doc2Path = "";
                if (vm.ImageArray1 != null)
                {
                    // This zeroes the bytes but keeps the array and its length.
                    Array.Clear(vm.ImageArray1, 0, vm.ImageArray1.Length);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnDelete2Click " + ex.Message.ToString());
            }
        }
        private void PanNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The PAN is limited to 10 characters, and any extra characters are cut from the
                // end.
                if (vm.PANCardNumber.Length > 10)
                {
                    vm.PANCardNumber = vm.PANCardNumber.Remove(10);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -PanNumber_TextChanged " + ex.Message.ToString());
            }
        }
        private void AdharNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The Aadhaar number is limited to 12 characters.
                if (vm.AdharCardNumber.Length > 12)
                {
                    vm.AdharCardNumber = vm.AdharCardNumber.Remove(12);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -AdharNumber_TextChanged " + ex.Message.ToString());
            }
        }
        async public void OnSubmitButton(object sender, EventArgs args)
        {
            try
            {
                // A status of "NS" or an empty status means no record exists yet, so the documents
                // are inserted. Any other status updates the existing record.
                if (vm.KYCStatus == "NS"|| vm.KYCStatus == "")
                {
                    vm._OperationType = "Insert";
                }
                else
                {
                    vm._OperationType = "Update";
                }
                
                // The popup closes only through the view model's Success event, so a failed save
                // leaves the page open.
                await vm.SaveKycDocument();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnSubmitButton " + ex.Message.ToString());
            }
        }
        public void OnBtnClosePopup(object sender, EventArgs args)
        {
            OnClosePopup();
        }

        public void OnImageClick(object sender, EventArgs args)
        {
            try
            {
                new ImageCropper()
                {

                    // Both aspect values are 0 for both documents.
                    AspectRatioX = 0,
                    AspectRatioY = 0,

                    Success = (imageFile) =>
                   {
                        // The cropper callback may arrive off the UI thread, so the image and path
                        // are set on the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            KYCDocument1.Source = imageFile;
                            vm.Doc1Path = imageFile;
                        });
                   }
                }.Show(this);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnImageClick " + ex.Message.ToString());
            }
        }

        public void OnKYCDocument2(object sender, EventArgs args)
        {
            try
            {
                new ImageCropper()
                {

                    AspectRatioX = 0,
                    AspectRatioY = 0,

                    Success = (imageFile) =>
                    {
                        // The cropper callback may arrive off the UI thread, so the image and path
                        // are set on the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            KYCDocument2.Source = imageFile;
                            vm.Doc2Path = imageFile;
                        });
                    }
                }.Show(this);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier UploadKYCDocument -OnKYCDocument2 " + ex.Message.ToString());
            }
        }
        public bool GetFileSize(double legnth)
        {
            bool status = true;
            try
            {
                if (legnth >= MaxLength)
                {
                    // The size is expressed in MiB with up to two decimals. For example, 3,670,016
                    // bytes / 1,048,576 formats as "3.5", which is above 3.0 and rejected.
                    // 2,097,152 bytes gives "2", which is accepted.
                    size = string.Format("{0:##.##}", (legnth / MaxLength));
                    if (Convert.ToDouble(size) > 3.0)
                    {
                        status = false;
                        CustomToast.ShortMessage("Please Select Document less than 2 MB");
                    }
                }
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-CheckAddBankValidation " + ex.Message.ToString());
            }
            return status;
        }
        private void txtFirstName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Truncation to 30 characters takes priority, so the letters-only check does not
                // run on the same change.
                if (vm.PlayerFirstName.Length > 30)
                {
                    vm.PlayerFirstName = vm.PlayerFirstName.Remove(30);
                }
                else if (!RegexAcctName.IsMatch(vm.PlayerFirstName) && vm.PlayerFirstName.Length-1>=0)
                {
                    vm.PlayerFirstName = vm.PlayerFirstName.Remove(vm.PlayerFirstName.Length - 1);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument-txtFirstName_TextChanged " + ex.Message.ToString());
            }
        }
        private void txtLastName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Truncation to 30 characters takes priority, so the letters-only check does not
                // run on the same change.
                if (vm.PlayerLastName.Length > 30)
                {
                    vm.PlayerLastName = vm.PlayerLastName.Remove(30);
                }
                else if (!RegexAcctName.IsMatch(vm.PlayerLastName) && vm.PlayerLastName.Length-1>=0)
                {
                    vm.PlayerLastName = vm.PlayerLastName.Remove(vm.PlayerLastName.Length - 1);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error UploadKYCDocument-txtLastName_TextChanged " + ex.Message.ToString());
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // The page content is cleared before returning.
            this.Content = null;
            //For Prevent Back Button
            return false;
        }
    }
}
