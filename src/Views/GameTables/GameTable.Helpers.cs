/*
 * Helper methods of the game table page. They top up a seated player's table credit to the table
 * minimum over the socket, clear the board and action controls after a disconnect, show or hide
 * the bet bar, and broadcast a card-tab message. Each method catches any exception and writes its
 * message and stack trace to the trace log instead of rethrowing, so a failure can leave the work
 * half done.
 */
using System;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.GameTables;
using Rg.Plugins.Popup.Services;
using TelviVia.Views.GameTables.SubViews;

namespace TelviVia.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        private void AutoReloadCreditBelowMinLimit()
        {
            try
            {
                // A reload is sent only when every test passes: the game ID is not one of the four
                // listed, the money type is "R", the user holds chips, the player is seated, auto
                // reload is on, and the seat's credit is above zero but below Min_Limit.
                if (objGameTablesViewModel.GameID != "8" && objGameTablesViewModel.GameID != "9" && objGameTablesViewModel.GameID != "10" && objGameTablesViewModel.GameID != "11" && 
                    objGameTablesViewModel.MoneyType == "R" && App.objMainUserViewModel.PlayerChip > 0 && objGameTablesViewModel.MySeatNo > 0 && 
                    GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerCredit > 0 && ObjTableSettingPopup.IsAutoReloadCredit && 
                    GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerCredit < Convert.ToDouble(objGameTablesViewModel.Min_Limit))
                {
                    double chipsToBuy = Convert.ToDouble(objGameTablesViewModel.Min_Limit) - GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerCredit;
                    if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                    {
                        // One string carries two newline-terminated, tab-separated commands:
                        // RELOADCREDIT with email, amount and table id, followed by BACK with
                        // email and table id.
                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute(String.Format("RELOADCREDIT\t{0}\t{1}\t{2}\nBACK\t{0}\t{2}\n", App.objMainUserViewModel.UserEmail, chipsToBuy, objTable.tableid));
                    }

                    // The credit query goes over the main user's socket, not the table's, and runs
                    // even when the table command above was skipped.
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(String.Format("CREDITINFO\n"));
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoReloadCreditBelowMinLimit CMD = " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private void ClearTableOnDisconnect()
        {
            try
            {
                // All five board cards are cleared first; the TableRITCard row is cleared only
                // when IsRITTable is set.
                TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                if (IsRITTable)
                {
                    TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                }
                // The action handlers are null-checked before use.
                if (objBaseGameTableAction != null)
                    objBaseGameTableAction.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                if (objBaseGameTablePrePlayeAction != null)
                {
                    objBaseGameTablePrePlayeAction.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });
                }
                    
                // The page's UI controls are hidden before the view model's table state is reset.
                HideActionControlButtons();
                ShowHideBetBar(false);
                this.objGameTablesViewModel.SetClearTableAction();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClearTableOnDisconnect : " + ex.Message.ToString() + ex.StackTrace);

            }
        }

        private void ShowHideBetBar(bool isShow)
        {
            try
            {
                // For stake type "BL" the bet bar is neither reset nor shown or hidden.
                if (objTable.StakeType != "BL")
                {
                    BetBar.ResetBetbar();
                    if (isShow)
                    {
                        // Rate 1 and length 1 make the visibility change run through the bar's
                        // animation, with the "BetBarShow" or "BetBarHide" name.
                        BetBar.Animate("BetBarShow", new Animation(v => BetBar.IsVisible = true, 1, 0), 1, 1);
                    }
                    else
                    {
                        BetBar.Animate("BetBarHide", new Animation(v => BetBar.IsVisible = false, 1, 0), 1, 1);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable -  ShowHideBetBar "+ ex.Message.ToString() + ex.StackTrace);
            }
        }

        private void TabCardCommand(string TableID)
        {
            try
            {
                // The current App is the sender, and the table ID is the payload under
                // "CardTabInfo" for any subscriber.
                MessagingCenter.Send<App, string>((App)Application.Current, "CardTabInfo", TableID);

            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog(String.Format("GameTable - TabCardCommand {0} {1}", ex.Message, ex.StackTrace));
            }
        }
    }
}
