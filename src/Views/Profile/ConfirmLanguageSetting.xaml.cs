/*
 * Confirms a logout and closes the app from a popup. Tapping Yes logs the user out, drops message
 * subscriptions and the socket connection, then asks a platform service to close the application
 * on the main thread. Cancel and the close control dismiss the top popup instead.
 */
using System;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmLanguageSetting : Rg.Plugins.Popup.Pages.PopupPage
    {
        public ConfirmLanguageSetting()
        {
            // The binding context is set before the XAML loads, so bindings in the markup resolve
            // against this page.
            BindingContext = this;
            InitializeComponent();
        }

        async void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The Yes image is disabled while logout runs, so repeated taps cannot start a
                // second logout.
                DisableButton(true);
                // A failure in any cleanup step is logged, and the app still proceeds to close.
                try
                {
                    await App.objMainUserViewModel.SendLogout();
                    UtilityClasses.ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                catch (Exception ex)
                {
                    UtilityClasses.ModCommon.TraceLog("ERROR ConfirmLanguageSetting OnBtnYes MESSAGE : " + ex.Message + " ,STACK TRACE : " + ex.StackTrace);
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    // If no platform implementation is registered, nothing closes and the popup
                    // remains.
                    DependencyService.Get<Models.ICloseApplication>()?.closeApplication();
                });
                DisableButton(false);
            }
            catch (Exception)
            {

            }
        }


        void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            // Popping only when the stack is non-empty avoids popping an empty stack; the pop is
            // not awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }

        }

        public void DisableButton(bool IsDisable)
        {
            if (IsDisable)
            {
                ImgYes.IsEnabled = false;
            }
            else
            {
                ImgYes.IsEnabled = true;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
