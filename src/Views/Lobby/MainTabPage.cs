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
            // The header's chips label (App.OnCreditClick) opens the cashier at its dashboard.
            MessagingCenter.Subscribe<App>(this, "OpenCashierPage", async (sender) => await Navigation.PushModalAsync(new TelviVia.Views.Cashier.CashierHomePage("DASHBOARD")));
        }
    }
}
