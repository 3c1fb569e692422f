using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// Picker that the platform renderer draws centred, with the grey arrow and bordered background.
    /// </summary>
    public class NativePicker : Picker
    {
    }
}
