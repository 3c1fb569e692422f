using Newtonsoft.Json;

using RedPoker.PublicConstants;
using RedPoker.PublicVariables;
using RedPoker.TranslateExtension;
using TelviVia.Views.GlobalTournaments;

using Rg.Plugins.Popup.Extensions;

using System;

using Xamarin.Essentials;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviVia.Views.Lobby
{
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
    }
}
