/*
 * Shows a contact popup with the app version and links that open mail, Facebook or Twitter through
 * the platform's URI handler. The constructor also logs screen size, density, scale and bar height
 * for tracing. The close button pops the topmost popup, and disappearing drops the page content.
 * The tap handlers and openURL swallow any exception, so a failed open does nothing visible.
 */
using System;
using TelviVia.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPopup : PopupPage
    {
        public ContactPopup()
        {
            InitializeComponent();
            lblVersionNumber.Text = "V " + ModCommon.CurrentVersion;
            ModCommon.TraceLog("Height= " + App.DisplayScreenHeight.ToString() + " Width= "
                        + App.DisplayScreenWidth.ToString() + " Density= "
                        + App.DSF.ToString() + " ScaleX= " + App.DisplayScaleX.ToString()
                        + " ScaleY= " + App.DisplayScaleY.ToString()
                        + " BarHeight= " + App.BarHeight.ToString());
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Pops only when the popup stack is non-empty; PopAsync is not awaited, so the
                // handler returns before the animation ends.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception x)
            {

            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Releases the view tree once the popup leaves the screen, so this instance shows
            // nothing if displayed again.
            this.Content = null;
        }

        private void onTapMail(object sender, EventArgs args)
        {
            try
            {
               Uri mail;
                // Play-money users get the first mail address and all other users get the second.
                if (ModCommon.IsPlayMoneyUser == true)
                {
                    mail = new Uri("mailto:info@cardroom.example");
                }
                else
                {
                    mail = new Uri("mailto:care@cardroom.example");
                }
                // The Uri becomes a string here, and openURL parses it back into a new Uri.
                openURL(mail
                    .ToString());
            }
            catch (Exception x)
            {

            }
        }
        private void onTapFB(object sender, EventArgs args)
        {
            try
            {
                
                Uri fb = new Uri("https://www.facebook.com/examplecardroom/");
                openURL(fb
                    .ToString());
            }
            catch (Exception x)
            {

            }
        }
        private void onTapTwitter(object sender, EventArgs args)
        {
            try
            {
                Uri twitterUri = new Uri("https://twitter.com/examplecardroom");
                openURL(twitterUri
                    .ToString());
            }
            catch (Exception x)
            {

            }
        }
        void openURL(string url)
        {
            try
            {


                // Hands the URI to the operating system, which picks the mail client or browser.
                Device.OpenUri(new Uri(url));
            }
            catch (Exception x)
            {

            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false marks the back press as not handled here, leaving it to default
            // handling.
            return false;
        }
       
    }
}
