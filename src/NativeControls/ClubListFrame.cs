using Xamarin.Forms;

namespace TelviVia.NativeControls
{
    /// <summary>
    /// Chat/club frame whose flags choose the background drawn by the platform renderer
    /// (NativeClubListFrame); the first true flag wins, in the order below.
    /// </summary>
    public class ClubListFrame : Frame
    {
        public bool BgPlain { get; set; }
        public bool BgTournyPlain { get; set; }
        public bool BgIncoming { get; set; }
        public bool BgOutgoing { get; set; }
    }
}
