using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// ScrollView whose scroll bars the platform renderer hides.
    /// </summary>
    public class NativeScrollView : ScrollView
    {
    }
}
