using Xamarin.Forms;

// Placeholders for pages that the lobbies open but that other issues bring in (the side menu's
// settings: issue 9). They only let the lobby compile and show an empty page; this file
// goes when those pages are in the build.
namespace TelviVia.Views.Profile
{
    // The side menu's targets (issue 9).
    public class SettingPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
    }

}
