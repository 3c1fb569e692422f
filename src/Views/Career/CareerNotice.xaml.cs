using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Career
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CareerNotice : Rg.Plugins.Popup.Pages.PopupPage
    {
        public CareerNotice()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Allow to close the currently open PopUp Page
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void OnBtnClosePopup(Object sender, EventArgs args)
        {
            try
            {
                // The close icon, confirm image and confirm label all share this handler, so
                // repeated taps can land after the stack is already empty.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    // PopAsync is not awaited, so a failure in it is not caught by this try block.
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Event to restrict user from closing the popup by pressing the phone's hardware back button
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            // Returning true keeps this popup open on the hardware back button, as the page
            // is meant to close only through OnBtnClosePopup.
            return true;
        }
    }
}
