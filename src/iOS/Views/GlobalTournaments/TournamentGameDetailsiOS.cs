using System;
using Foundation;
using TelviVia.Views.GlobalTournaments;
using TelviVia.iOS.Views.GlobalTournaments;
using UIKit;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

[assembly: ExportRenderer(typeof(TournamentGameDetails), typeof(TournamentGameDetailsiOS))]
namespace TelviVia.iOS.Views.GlobalTournaments
{
    /// <summary>
    /// iOS renderer for the tournament tables page; it only wraps disposal.
    /// </summary>
    public class TournamentGameDetailsiOS : PageRenderer
    {
        protected override void Dispose(bool disposing)
        {

            try
            {
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                // A base failure is written to the debug output and disposal is not
                // entered again.
                System.Diagnostics.Debug.WriteLine(ex);
            }
        }
    }
}
