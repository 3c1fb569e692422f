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
                // This calls the parameterless Dispose from inside Dispose(bool), so a base
                // failure re-enters disposal.
                Dispose();
            }
        }
    }
}
