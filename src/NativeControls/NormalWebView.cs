using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// Web view for a plain page: the platform renderer loads Uri (an empty one when null).
    /// </summary>
    public class NormalWebView : View
    {
        public string Uri { get; set; }

        /// <summary>
        /// Called by the renderer when it lets go of this element; the shared side holds nothing to release.
        /// </summary>
        public void Cleanup()
        {
        }
    }
}
