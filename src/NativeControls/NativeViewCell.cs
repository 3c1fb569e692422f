using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// A list row drawn by the platform's own cell renderer.
    /// </summary>
    public class NativeViewCell : ViewCell
    {
    }
}
