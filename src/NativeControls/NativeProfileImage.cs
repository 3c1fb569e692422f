using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// The player's round avatar image, drawn by NativeProfileImageRenderer on Android.
    /// </summary>
    public class NativeProfileImage : Image
    {
    }
}
