using Xamarin.Forms;

namespace TelviVia
{
    /// <summary>
    /// The game area: a tabbed page holding the open game tables, one tab each (the Android
    /// head renders it with its own tab bar).
    /// </summary>
    public class GamePageTab : TabbedPage
    {
    }
}
