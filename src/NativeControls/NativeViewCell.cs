using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// A list cell the platform draws natively.
    /// </summary>
    public class NativeViewCell : ViewCell
    {
    }
}
