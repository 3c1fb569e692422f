/*
 * Lets the user bind and verify an email address in a popup, with a LoginViewModel instance the
 * page owns serving as its binding context. The constructor sets the first state from the app-wide
 * user's IsEmailVerified flag. It then subscribes to the view model's loader event, so the view
 * model can switch the OTP spinner or adjust the layout by name. The verify tap calls into the
 * view model, and both cancel paths pop the popup navigation stack. OnDisappearing then clears
 * IsPageOpen, raises PopupClose and drops the page content.
 */
namespace TelviVia.Views.Profile {
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using TelviVia.NativeControls;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class BindMailBox : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        public bool IsPageOpen;

        /// <summary>
        /// A new view model is created for each page instance, and the constructor's state flags
        /// are written to it.
        /// </summary>
        private global::TelviVia.ViewModels.LoginViewModel vm = new global::TelviVia.ViewModels.LoginViewModel();
        
        public event TelviVia.Views.CocossharpGameTable.POPUPPAGES.PopupCloseDelegate PopupClose;
        
        public BindMailBox() {
            // The binding context is assigned before InitializeComponent, so the XAML bindings are
            // created against vm.
            this.BindingContext = this.vm;
            this.InitializeComponent();
            if ((App.objMainUserViewModel.IsEmailVerified == false)) {
                this.vm.IsEmailNotbind = true;
            }
            else {
                this.vm.IsEmailNotbind = false;
                // This direct call runs before the loader event is subscribed, and it spans the
                // back label across two grid columns.
                this.ShowPageLoders("EMAILVERIFIED", true);
            }
            // ShowPageLoders ignores any loader name other than SENDEMAILOTP and EMAILVERIFIED.
            this.vm.ShowHideRegistrationLoader += new System.Action<string, bool>((LoaderName, IsShow) => {
                this.ShowPageLoders(LoaderName, IsShow);
            });
        }
        
        private void CancelHandle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args) {
            this.ClosePopup();
        }
        
        private void Handle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args) {
            try {
                this.vm.OnVerifyAndBindMail();
            }
            catch(Exception ex) {
                TelviVia.UtilityClasses.ModCommon.TraceLog(("Error BindMailBox Handle_TouchCompleted " + (ex.Message + ex.StackTrace)));
            }
        }
        
        private void OnBtnClosePopup(object sender, EventArgs args) {
            this.ClosePopup();
        }
        
        public void ClosePopup() {
            try {
                // Pops only when at least one popup is on the stack, which avoids popping an empty
                // stack.
                if ((Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)) {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch(Exception ex) {
                TelviVia.UtilityClasses.ModCommon.TraceLog(("Error BindMailBox ClosePopup " + (ex.Message + ex.StackTrace)));
            }
        }
        
        /// <summary>
        /// When showing the OTP loader, the send button shrinks to 0.95 and then grows back to 1,
        /// taking 100 ms for each step.
        /// </summary>
        public async void ShowPageLoders(string LoderName, bool IsShow) {
            try {
                if ((LoderName == "SENDEMAILOTP")) {
                    if (IsShow) {
                        this.LoderEmailParentOTP.IsVisible = true;
                        this.PageEmailLoderOTP.IsRunning = true;
                        await this.Btn_SendEmailOTP.ScaleTo(0.95, 100);
                        await this.Btn_SendEmailOTP.ScaleTo(1, 100);
                    }
                    else {
                        this.LoderEmailParentOTP.IsVisible = false;
                        this.PageEmailLoderOTP.IsRunning = false;
                    }
                }
                else {
                    if ((LoderName == "EMAILVERIFIED")) {
                        Grid.SetColumnSpan(this.LblBack, 2);
                    }
                }
            }
            catch(Exception ex) {
                TelviVia.UtilityClasses.ModCommon.TraceLog(("Error Register-ShowPageLoders " + ex.Message));
            }
        }
        
        protected override bool OnBackButtonPressed() {
            // Returning false does not consume the back press, so the default back handling still
            // runs.
            return false;
        }

        protected override void OnDisappearing() {
            base.OnDisappearing();
            this.IsPageOpen = false;
            this.PopupClose?.Invoke();
            // PopupClose listeners run before the content is cleared.
            this.Content = null;
        }
    }
}
