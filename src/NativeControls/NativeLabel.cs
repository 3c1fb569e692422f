using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// A label the platform draws with its own renderer.
    /// </summary>
    public class NativeLabel : Label
    {
    }
}
