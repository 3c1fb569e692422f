/*
 * Forwards table data to whatever handlers are subscribed to UpdateMultiTable, and does nothing
 * when none are attached.
 */
using Rg.Plugins.Popup.Extensions;
using RoundedBoxView.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using System.Net.Http;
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
            // With no subscribers the event field is null, so invoking it would throw; this check
            // skips the call instead.
            if (UpdateMultiTable != null)
            {
                UpdateMultiTable(tableData);
            }
        }
    }

}
