/*
 * Shows a popup with a given title and a web view that loads a given link, and lets the user close
 * it. The constructor starts SetGiftLink without awaiting it, so the page appears while the view
 * still shows a dark placeholder. The link and title arrive one second later. When the popup
 * disappears, it drops its content.
 */
using System;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.UtilityClasses;
using System.Threading.Tasks;

namespace TelviVia.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GiftPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public GiftPopup(string Title, string Link)
        {
            InitializeComponent();
            SetGiftLink(Title, Link);
            ModCommon.TraceLog("GiftPopup Shows");
        }

        public async void SetGiftLink(string Title,string Link)
        {
            try
            {
               
                // The dark placeholder is shown first. After the one-second delay the view
                // switches to the link, and only then is the header title set.
                var liveSource = new UrlWebViewSource { Url = Link };
                HtmlWebViewSource htmlSources = new HtmlWebViewSource();
                htmlSources.Html = "<html><body bgcolor=\"#232122\"></body></html>";

                WV_AppGift.Source = htmlSources;
                await Task.Delay(1000);
                WV_AppGift.Source = liveSource;
                lblNotifiHeader.Text = Title;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GiftPopup SetGiftLink " + ex.Message.ToString());
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Removal is attempted only while at least one popup is on the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GiftPopup OnBtnClosePopup " + ex.Message.ToString());
            }
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled, so the default back handling runs.
            return false;
        }
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                this.Content = null;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GiftPopup OnDisappearing " + ex.Message.ToString());
            }
        }
    }

}
