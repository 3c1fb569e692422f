using ModernHttpClient;
using Plugin.Toast;
using Plugin.Toast.Abstractions;
using TelviVia.CustomControls;
using RedPoker.Helpers;
using RedPoker.HelperModels.Audio;
using RedPoker.HelperModels.Chip;
using RedPoker.HelperModels.Chipss;
using RedPoker.HelperModels.Games;
using RedPoker.HelperModels.Notifications;
using RedPoker.HelperModels.RedPointsTransactions;
using RedPoker.Methods;
using Rg.Plugins.Popup.Extensions;
using RoundedBoxView.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using System.Net.Http;
using RedPoker.ApiServices;
using TelviVia.Views.Lobby.MultiTableView;
using TelviVia.Views.Lobby.AllTablesView;
using Xamarin.Essentials;

namespace TelviVia.Views.Lobby
{
    public partial class NewGameLobby : ContentPage
    {
    }

    public class ObjInvokeGameTable
    {
        public event NotifyChildDelegate UpdateMultiTable;
        public void NotifyMultiGameTableControl(dynamic tableData)
        {
            // With no subscribers the event is null, and invoking it would throw
            // NullReferenceException, so the data is simply dropped.
            if (UpdateMultiTable != null)
            {
                // Handlers run in subscription order; an exception in one stops the rest.
                UpdateMultiTable(tableData);
            }
        }
    }

}
