/*
 * Handles a tap on a lobby list item by storing the item and calling OnTapOpenGameTable, with the
 * IsTapped flag ignoring repeat taps meanwhile. GetProtectedCommand passes the stored item to the
 * multi-table control only when no game table is open, then broadcasts "ShowTableGameTable".
 */
namespace TelviVia.Views.Lobby
{
    #region Namespace

    #region System

    using System;

    #endregion

    #region Xamarin

    using Xamarin.Forms;

    #endregion

    #region Red Poker Classes

    using TelviVia.UtilityClasses;

    #endregion

    #endregion

    public partial class NewGameLobby : ContentPage, IDisposable
    {
        private async void GetProtectedCommand()
        {
            try
            {
                if (!ModCommon.IsGameTableOpen)
                {
                    // The member is resolved at run time, so a missing or mismatched method throws
                    // here and lands in the catch block.
                    dynamic d = ModCommon.ImplemultiTable;
                    d.NotifyMultiGameTableControl(ObjLobbyData);
                    MessagingCenter.Send(Application.Current as App, "ShowTableGameTable", true);
                }
                // Reset on both paths so the next tap is accepted.
                vm.IsBusy = false;
                IsTapped = false;
            }
            catch (Exception ex)
            {
                IsTapped = false;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error Lobby-GetProtectedCommand[INNER] " + ex.Message);
            }
        }
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                ModCommon.ConsoleWriteLine("APPLICATION LOADING 1 " + DateTime.Now.ToLongTimeString());
                if (e.Item != null)
                {
                    // Stored even when the tap is ignored, so a later tap can replace the item
                    // GetProtectedCommand sends.
                    ObjLobbyData = e.Item;
                    if (!IsTapped)
                    {
                        IsTapped = true;
                        OnTapOpenGameTable();
                    }
                }

            }
            catch (Exception ex)
            {
                // Without this reset, a failure would leave every later tap ignored.
                IsTapped = false;
                ModCommon.TraceLog("Error NewGameLobby-Handle_ItemTapped " + ex.Message);
            }
        }
    }
}
