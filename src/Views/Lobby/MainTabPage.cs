using Xamarin.Forms;

namespace TelviVia.Views.Lobby
{
    /// <summary>
    /// The lobby after login: one tab a lobby page, switched from code (the Android renderer
    /// hides the tab strip).
    /// </summary>
    public class MainTabPage : TabbedPage
    {
        public MainTabPage()
        {
        }

        /// <summary>
        /// The back button on the lobby asks whether to close the app.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new CommanPages.CloseApplicationPopup());
            return true;
        }
    }
}
