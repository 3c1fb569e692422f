using Xamarin.Forms;

namespace TelviVia.Views.Menu
{
    /// <summary>
    /// Stand-in for the side menu (issue 3 brings the real one, src/Views/Menu/MenuOption.xaml(.cs),
    /// into the build; drop this file then): only the event the tournament lobby subscribes.
    /// </summary>
    public partial class MenuOption : ContentView
    {
        public event GlobalMenunDelegate OnMenuClicked;
    }
}
