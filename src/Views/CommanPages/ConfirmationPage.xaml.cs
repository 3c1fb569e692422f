/*
 * A yes/no confirmation popup: the yes handler raises PopupClose and then removes the page, while
 * the no handler and the close handler only remove it. Removal checks the popup stack first, so a
 * second close on a page that is already gone does nothing.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using TouchEffect.EventArgs;
using Xamarin.Forms.Xaml;
using TelviVia.LanguageHelpers;
using TelviVia.UtilityClasses;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;

namespace TelviVia.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmationPage : PopupPage
    {
        /// <summary>
        /// Cleared when the page disappears; nothing here sets it true.
        /// </summary>
        public bool IsPageOpen;
        public event PopupCloseDelegate PopupClose;

        public ConfirmationPage()
        {
            InitializeComponent();
        }

        private void OnBtnYes(Xamarin.Forms.VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Subscribers run before removal, and if one throws, the exception is logged and
                // ClosePopup is skipped, so the popup stays open.
                PopupClose?.Invoke();
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage OnBtnYes " + ex.Message);
            }
        }

        private void OnBtnNo(Xamarin.Forms.VisualElement sender, TouchCompletedEventArgs args)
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
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    // The removal is not awaited, so ClosePopup returns before it completes.
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ConfirmationPage ClosePopup " + ex.Message);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Dropping Content releases the view tree, so a reshown instance is blank unless
            // Content is set again.
            Content = null;
        }
    }
}
