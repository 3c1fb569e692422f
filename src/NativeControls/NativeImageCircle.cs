using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// Image that the platform renderer clips to a circle with a ring.
    /// </summary>
    public class NativeImageCircle : Image
    {
    }
}
