using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// Button whose flag asks the platform renderer for the red touch background.
    /// </summary>
    public class NativeButton : Button
    {
        public bool IsApplyBackground { get; set; }
    }
}
