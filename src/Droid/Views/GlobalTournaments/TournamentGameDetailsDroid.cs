/*
 * Android renderer for the tournament details page. It extends disposal: the base renderer is
 * disposed first, then, only on explicit disposal, the native view group is emptied and disposed.
 * Any exception is written to the debug output rather than thrown.
 */
using System;
using System.Diagnostics;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TelviVia.Droid.Views.GlobalTournaments;
using TelviVia.Views.GlobalTournaments;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(TournamentGameDetails), typeof(TournamentGameDetailsDroid))]
namespace TelviVia.Droid.Views.GlobalTournaments
{
    public class TournamentGameDetailsDroid : PageRenderer
    {
        protected override void Dispose(bool disposing)
        {
            try
            {
                base.Dispose(disposing);

                if (disposing)
                {
                    if (ViewGroup != null)
                    {
                        // Children are removed before the group is disposed so they are detached
                        // from it first; a null group is skipped.
                        ViewGroup.RemoveAllViews();
                        ViewGroup.Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message + ex.StackTrace);
            }
        }
    }
}
