using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// A list cell that the platform draws with a ripple when it is tapped.
    /// </summary>
    public class RippleViewCell : ViewCell
    {
    }
}
