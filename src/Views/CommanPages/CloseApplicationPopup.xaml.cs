/*
 * Asks the user to confirm quitting the app. Yes disables its button, logs the user out,
 * unsubscribes messages, closes the socket connection, then asks a platform service to close the
 * app. A failure in the logout steps is logged but does not stop the close. No and the close
 * control pop the top popup, and leaving the page clears its content.
 */
using System;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Pages;
using TelviVia.Views.ActionButton;
using TouchEffect;
using TouchEffect.EventArgs;
using TelviVia.LanguageHelpers;
using TelviVia.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseApplicationPopup : PopupPage
    {
        public bool IsPageOpen = false;

        public CloseApplicationPopup()
        {
            // Set before InitializeComponent so bindings in the XAML resolve against this page's
            // own members.
            BindingContext = this;
            InitializeComponent();
        }

        private async void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {

            try
            {
                // Blocks a second tap on Yes while the awaited logout is still running.
                DisableButton(true);

                // Inner try lets the app still close when logout or socket shutdown throws.
                try
                {
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();

                    App.objMainUserViewModel.CloseSocketConnection();

                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(string.Format("ERROR CloseApplicationPopup OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }

                // Resolves the platform's close implementation; when none is registered this
                // returns null, the app stays open and only the button is re-enabled.
                Models.ICloseApplication closeMe = DependencyService.Get<Models.ICloseApplication>();
                if (closeMe != null)
                {
                    closeMe.closeApplication();
                }


                DisableButton(false);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup OnBtnYes " + e.Message.ToString());
            }
        }

        private void OnBtnNo(VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        public void ClosePopup()
        {
            try
            {
                // Pops only when the popup stack holds at least one page, so an empty stack is
                // never popped.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup ClosePopup " + e.Message.ToString());
            }
        }


        public void DisableButton(bool IsDisable)
        {
            try
            {
                if (IsDisable)
                {
                    this.ImgYes.IsEnabled = false;
                }
                else
                {
                    this.ImgYes.IsEnabled = true;
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error CloseApplicationPopup DisableButton " + e.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // False reports the back press as unhandled, leaving it to default handling.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            IsPageOpen = false;
            // Drops the page's visual tree once it leaves the screen.
            Content = null;

        }
    }
}
