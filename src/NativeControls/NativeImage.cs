using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// Daily reward image; the platform renderer spins the current day's one.
    /// </summary>
    public class NativeImage : Image
    {
        public bool IsCurrentDay { get; set; }
    }
}
