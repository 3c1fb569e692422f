/*
 * Code-behind for a registration page, presumably shown modally since it closes itself with
 * PopModalAsync, that binds to a LoginViewModel and reacts to two of its events: closing the page
 * when registration succeeds, and showing or hiding a loader around the register button. Tap
 * handlers toggle privacy-policy acceptance and password visibility by swapping the opacity of
 * paired images, and open the terms of service in a popup. Each handler catches exceptions and
 * logs them through ModCommon.TraceLog instead of letting them escape.
 */
using Rg.Plugins.Popup.Services;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels;
using TelviVia.Views.CommanPages;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.IPhone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPhoneRegister : ContentPage
    {
        /// <summary>
        /// One view model instance per page; it is both the binding context and the source of the
        /// registration events.
        /// </summary>
        LoginViewModel vm = new LoginViewModel();
        public IPhoneRegister()
        {
            // Set before the binding context is assigned, so bound controls start in the
            // unaccepted state.
            vm.IsAcceptPrivacyPolicy = false;
            this.BindingContext = vm;
            InitializeComponent();

            // Subscribed after InitializeComponent, so named controls such as the loader exist by
            // the time a handler runs.
            vm.RegisterSuccess += () => { OnRegisterSuccess(); };
            vm.ShowHideRegistrationLoader += (LoaderName, IsShow) => { ShowPageLoders(LoaderName, IsShow); };
        }

        private void ShowToastMessage(string msg)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() => { CustomToast.ShortMessage(msg); });
        }

        private void OnBtnClose(Object sender, EventArgs args)
        {
            try
            {
                this.Navigation.PopModalAsync();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnBtnClose " + ex.Message);
            }
        }

        public void OnAcceptBtnClick(object sender, EventArgs args)
        {
            try
            {
                // AcceptBtn1's opacity is the checked state: 0 means not accepted, so a tap shows
                // AcceptBtn1, hides AcceptBtn and marks the policy accepted.
                if (AcceptBtn1.Opacity == 0)
                {
                    AcceptBtn1.Opacity = 1;
                    AcceptBtn.Opacity = 0;

                    vm.IsAcceptPrivacyPolicy = true;
                }
                else
                {
                    AcceptBtn.Opacity = 1;
                    AcceptBtn1.Opacity = 0;
                    vm.IsAcceptPrivacyPolicy = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnAcceptBtnClick " + ex.Message);
            }
        }

        public void OnAcceptLableClick(object sender, EventArgs args)
        {
            try
            {
                ProfileWebView userTerms = new ProfileWebView("TermsOfServices") { };
                PopupNavigation.Instance.PushAsync(userTerms, true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnAcceptLableClick " + ex.Message);
            }
        }

        public void OnRegisterSuccess()
        {
            try
            {
                // Passing false closes the modal page without animation.
                this.Navigation.PopModalAsync(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnRegisterSuccess " + ex.Message);
            }
        }

        private void OnTapPass(Object sender, EventArgs args)
        {
            try
            {
                // If RegPassword is null this throws, the exception is logged, and visibility is
                // left unchanged.
                int passwordLength = vm.RegPassword.Length;
                // EyeOn at opacity 0 means the password is currently visible, so this tap masks it
                // again.
                if (EyeOn.Opacity == 0)
                {
                    EyeOn.Opacity = 1;
                    EyeOff.Opacity = 0;
                    txt_Password.IsPassword = true;
                }
                else
                {
                    EyeOn.Opacity = 0;
                    EyeOff.Opacity = 1;
                    txt_Password.IsPassword = false;
                }
                // Sets the cursor to the length plus one, so a 6-character password gives position
                // 7.
                txt_Password.CursorPosition = passwordLength + 1;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnTapPass " + ex.Message);
            }
        }

        public async void ShowPageLoders(string LoderName,bool IsShow)
        {
            try
            {
                // Only the "REGISTERCLICK" loader is handled; any other name is ignored.
                if (LoderName == "REGISTERCLICK")
                {

                    if (IsShow)
                    {
                            LoderRegisterParent.IsVisible = true;
                            PageRegisterLoder.IsRunning = true;

                            // After the loader appears, the button shrinks to 95% over 100 ms,
                            // then returns to full size over 100 ms as press feedback.
                            await Btn_RegisterUser.ScaleTo(0.95, 100);
                            await Btn_RegisterUser.ScaleTo(1.0, 100);

                    }
                    else
                    {
                            LoderRegisterParent.IsVisible = false;
                            PageRegisterLoder.IsRunning = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Register-ShowPageLoders " + ex.Message);
            }
        }
    }
}
