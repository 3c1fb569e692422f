/*
 * Shows web content in a popup whose title and address depend on the string the constructor
 * receives. The constructor prepares two reusable sources, a fixed HTML placeholder and a URL
 * source, and then starts LoadContent. LoadContent shows the placeholder first and swaps in the
 * live URL one second later. Closing pops the top popup, and disappearing drops the page content.
 */
namespace TelviVia.Views.CommanPages
{
    using Xamarin.Forms.Xaml;
    using UtilityClasses;
    using Xamarin.Forms;
    using System;
    using System.Threading.Tasks;
    using Rg.Plugins.Popup.Pages;
    using Rg.Plugins.Popup.Services;
    using TelviVia.UtilityClasses;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileWebView : PopupPage
    {
        /// <summary>
        /// One URL source is reused; each branch only sets its Url before assigning it to Browser.
        /// </summary>
        UrlWebViewSource liveSource;
        HtmlWebViewSource htmlSource;
        public bool IsPageOpen = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfileWebView" /> class.
        /// </summary>
        public ProfileWebView(string CallFrom)
        {
            this.InitializeComponent();
            liveSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            // Fixed placeholder HTML that is shown before the real page loads.
            htmlSource.Html = "<html><body bgcolor=\"#232122\"></body></html>";
            // Not awaited, so the constructor returns once LoadContent reaches its first delay,
            // with the placeholder already in Browser.
            LoadContent(CallFrom);
        }

        /// <summary>
        /// The method is async void, so callers cannot await it; the try block logs any failure,
        /// since nothing else would observe it.
        /// </summary>
        public async void LoadContent(string CallFrom)
        {
            try
            {
                // Known keys are matched by exact, case-sensitive comparison; both privacy keys
                // set the same header but load different pages.
                if (CallFrom == "PrivacyPolicy")
                {
                    lblHeader.Text = "Privacy Policy";
                    liveSource.Url = ModCommon.BaseURL + "/privacy-policy.asp";
                    // Every branch follows this order: placeholder, a one-second wait, then the
                    // live source.
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "FairGaming")
                {
                    lblHeader.Text = "Fair Gaming";
                    liveSource.Url = ModCommon.BaseURL + "/app/fair-gaming.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "MyAccount")
                {
                    lblHeader.Text = "My Account";
                    Encryption objEnc = new Encryption();
                    // Joins the user's email, password, SkinID, a literal 0 and
                    // ModCommon.GetRandomString() with '|'. The joined string goes through
                    // Encryption.Encrypt and is sent as the sid query value.
                    string encJunk = App.objMainUserViewModel.UserEmail + "|" + App.objMainUserViewModel.Password + "|" + App.objMainUserViewModel.SkinID.ToString() + "|" + 0.ToString() + "|" + ModCommon.GetRandomString();
                    string encryJunk = objEnc.Encrypt(encJunk);
                    liveSource.Url = ModCommon.BaseURL + "/myaccount/setSession2.asp?sid=" + encryJunk;
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "TermsOfServices")
                {
                    lblHeader.Text = "Terms & Condition";
                    liveSource.Url = ModCommon.BaseURL + "/terms-of-use.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else if (CallFrom == "IOSPrivacyPolicy")
                {
                    lblHeader.Text = "Privacy Policy";
                    liveSource.Url = ModCommon.BaseURL + "/privacy.asp";
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
                else // Sponser Click
                {
                    lblHeader.Text = "Sponser";
                    liveSource.Url = CallFrom;
                    Browser.Source = htmlSource;
                    await Task.Delay(1000);
                    Browser.Source = liveSource;
                }
            }
            catch(Exception ex )
            {
                ModCommon.TraceLog("Error  ProfileWebView LoadContent " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The stack-count check keeps PopAsync from being called when no popup is open.
                // PopAsync is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error  ProfileWebView OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by this page, so the default back
            // handling applies.
            return false;
        }
         
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clearing Content releases the view tree, Browser included. The page cannot be shown
            // again without rebuilding it.
            Content = null;
            IsPageOpen = false;
        }
    }
}
