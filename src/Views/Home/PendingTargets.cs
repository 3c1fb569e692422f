using Xamarin.Forms;

// Placeholders for pages that the lobbies open but that other issues bring in (tournament details: issue 7).
// They only let the lobby compile and show an empty page; this file
// goes when those pages are in the build.
namespace TelviVia.Views.GlobalTournaments
{
    public class TournamentGameDetails : ContentPage
    {
        public TournamentGameDetails(string TourID, bool IsFromLobby, string Password)
        {
            Title = TourID;
        }
    }
}
