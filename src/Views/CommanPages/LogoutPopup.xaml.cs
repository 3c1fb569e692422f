/*
 * Shows a popup telling the user their session has ended, with a message chosen by the case string
 * passed in. Pressing Yes sends a logout through the shared main user view model, drops message
 * subscriptions, and closes the app through a platform service. The Yes button stays disabled
 * while the logout is awaited, and the hardware back button does not dismiss the popup.
 */
using TelviVia.LanguageHelpers;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutPopup :PopupPage
    {
        /// <summary>
        /// Any case other than "LOGOUT" or "KICKED" leaves the body label with its XAML text.
        /// </summary>
        public LogoutPopup(string FromCase)
        {
            BindingContext = this;
            InitializeComponent();
            try
            {
                switch (FromCase)
                {
                    case("LOGOUT"):lblLogoutBodyMsg.Text ="Logged in elsewhere";
                        break;
                    case ("KICKED"):lblLogoutBodyMsg.Text = App.objMainUserViewModel.UserEmail+", You are kicked by our administrator.";
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("ERROR LogoutPopup switch CMD={2}  MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace, FromCase));
            }
        }


        #region Yes Button Event
        async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            // Blocks repeat taps while the logout request is awaited.
            DisableButton(true);
            try
            {
                await App.objMainUserViewModel.SendLogout();

                ModCommon.UnsubscribeMessage();
                // The close runs on the main thread, and IsDirectLogin is cleared only when the
                // platform supplies a close service.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ICloseApplication closable = DependencyService.Get<ICloseApplication>();
                    if (closable != null)
                    {
                        App.objMainUserViewModel.IsDirectLogin = false;
                        closable.closeApplication();
                    }
                });

                // Re-enables the button once the close is queued, not after it runs.
                DisableButton(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("ERROR LogoutPopup OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                DisableButton(false);
            }

        }
        public void DisableButton(bool IsDisable)
        {
            if(IsDisable == true)
            {
                ImgYes.IsEnabled = false;
            }
            else
            {
                ImgYes.IsEnabled = true;
            }
            
        }
        #endregion

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Dropping the content when the popup disappears releases its view tree.
            Content = null;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press.
            return true;
        }
    }
}
