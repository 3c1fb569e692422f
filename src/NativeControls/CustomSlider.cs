using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// Slider that the platform renderer draws as a vertical seek bar.
    /// </summary>
    public class CustomSlider : Slider
    {
    }
}
