using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// Editor whose flag chooses the native background in the platform renderer (the chat's
    /// transparent one).
    /// </summary>
    public class NativeEditor : Editor
    {
        public bool IsShowBGChat { get; set; }
    }
}
