/*
 * A popup page that ignores the back button and clears its public open flag whenever it leaves the
 * screen.
 */
using TelviVia.LanguageHelpers;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NoInternetPopup : PopupPage
    {
        public bool IsPageOpen = false;

        public NoInternetPopup()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Returning true marks the back press as handled, so back cannot close the popup.
        /// </summary>
        protected override bool OnBackButtonPressed() => true;

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Nothing in this class sets the flag to true.
            IsPageOpen = false;
        }
    }
}
