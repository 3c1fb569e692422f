using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// The app's state saved when the player left the app (Preferences, DataConstants.LeaveAppData).
    /// </summary>
    public class MyAppData
    {
        public CallingPage CallingPageFromAppData { get; set; }
    }

    /// <summary>
    /// The page a page was opened from, the one it takes the place of.
    /// </summary>
    public class CallingPage
    {
        public Page ActivePage { get; set; }
    }
}
