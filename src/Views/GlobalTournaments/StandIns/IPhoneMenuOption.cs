using Xamarin.Forms;

namespace TelviVia.Views.IPhone
{
    /// <summary>
    /// Stand-in for the play-money menu (issue 3 brings the real one, src/Views/IPhone/IPhoneMenuOption.xaml(.cs),
    /// into the build; drop this file then): only the event the tournament lobby subscribes.
    /// </summary>
    public partial class IPhoneMenuOption : ContentView
    {
        public event Views.Menu.GlobalMenunDelegate OnMenuClicked;
    }
}
