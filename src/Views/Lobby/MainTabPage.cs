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
            Children.Add(new NewTourneyLobby());
        }
    }
}
