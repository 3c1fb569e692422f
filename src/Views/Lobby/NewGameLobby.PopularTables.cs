/*
 * Runs a lobby page that lists game tables. The constructor binds the page to the shared session
 * model and its Detail area to a PopularTablesLobbyViewModel, then listens for "UpdateLobby" and
 * "ReloadLobby" messages. Choosing a game type or toggling the empty-seat checkbox writes static
 * AppSettings fields and makes the view model reload its games. Update_Lobby also resizes the row
 * template's four columns and switches which header row is shown. The add button opens a
 * game-creation page chosen by AppSettings.gameType.
 */
using System;
using TelviVia.ViewModels;
using TelviVia.NativeControls;
using Rg.Plugins.Popup.Extensions;
using Plugin.Toast;
using Xamarin.Forms;
using TelviVia.Model;
using TelviVia.Pages;
using System.Diagnostics;
using Xamarin.Forms.Xaml;
using TelviVia.Views.Home;
using TelviVia.UtilityClasses;

namespace TelviVia.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)] 
    public partial class NewGameLobby : ContentPage
    {
        public NewGameLobby()
        {
            try
            {
                InitializeComponent();
                BindingContext = Model = AppSettings.SessionModel;
                Detail.BindingContext = new PopularTablesLobbyViewModel();
                btnAdd.Clicked += btnAdd_Clicked;
                cvtType.SelectedIndexChanged += cvtType_SelectedIndexChanged;
                // Starts at 0, so picking any nonzero type in cvtType_SelectedIndexChanged counts
                // as a change and reloads the lobby.
                AppSettings.gameType = 0;
                // Removing this page's subscription before adding it leaves at most one handler
                // per message for this instance.
                MessagingCenter.Unsubscribe<string>(this, "UpdateLobby");
                MessagingCenter.Subscribe<string>(this, "UpdateLobby", (sender) =>
                {
                    Update_Lobby();
                });
                MessagingCenter.Unsubscribe<string,int>(this, "ReloadLobby");
                // The int payload is ignored, so both messages trigger the same full refresh.
                MessagingCenter.Subscribe<string,int>(this, "ReloadLobby", (sender, CommunityCardsDealed) =>
                {
                    Update_Lobby();
                });

            }
            catch (Exception ex)
            {
                // Errors are shown as a long alert and sent as an error report instead of being
                // rethrown; the other try blocks do the same.
                DependencyService.Get<IMessage>().LongAlert(ex.Message);
                DependencyService.Get<CrashlyticsHelper_Interface>().SendErrorReport("NewGameLobby.cs", ex.StackTrace, ex.Message);
            }
        }

        public void cvtType_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Changing the type resets the empty-seat filter value to 0, whatever the checkbox
                // shows.
                AppSettings.OpenGameCount = 0;
                // The numeric type code comes from the selected item's text via Util.SplitString
                // with "$". A SelectedIndex of -1 or a non-numeric result throws and is caught
                // below.
                int Type = Convert.ToInt32(Util.SplitString(cvtType.Items[cvtType.SelectedIndex], "$"));
                // Reselecting the current type does nothing, which avoids a needless reload.
                if (AppSettings.gameType != Type)
                {
                    AppSettings.gameType = Type;
                    Update_Lobby();
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().LongAlert(ex.Message);
                DependencyService.Get<CrashlyticsHelper_Interface>().SendErrorReport("NewGameLobby.cs", ex.StackTrace, ex.Message);
            }
        }

        public void ChkEmptySeat_CheckedChanged(object sender, EventArgs e)
        {
            // Sets 1 when checked and 0 otherwise. This handler calls loadGames directly, so the
            // column layout stays as it is. It has no try block, so errors propagate.
            AppSettings.OpenGameCount = ChkEmptySeat.IsChecked == true ? 1 : 0;
            (this.Detail.BindingContext as PopularTablesLobbyViewModel).loadGames();
        }

        public void btnAdd_Clicked(object sender, EventArgs e)
        {
            try
            {
                AppSettings.FromLobby = 1;
                // Types 1 and 9 open the cash and tournament pages. Any other value, including the
                // initial 0, opens OmahaPokerNewGame.
                if (AppSettings.gameType == 1)
                {
                    Navigation.PushAsync(new Views.MelsaNor.Game.NewCashGame());
                }
                else if(AppSettings.gameType == 9)
                {
                    Navigation.PushAsync(new Views.MelsaNor.Game.NewTournamentGame());
                }
                else
                {
                    Navigation.PushAsync(new Views.MelsaNor.OmahaPokerNewGame());
                }
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().LongAlert(ex.Message);
                DependencyService.Get<CrashlyticsHelper_Interface>().SendErrorReport("NewGameLobby.cs", ex.StackTrace, ex.Message);
            }
        }

        public void Update_Lobby()
        {
            try
            {
                // Types 1 and 9 share a layout that shows row3, and other types show tableType2.
                // With WidthFraction 1, the columns become 45/18/15/20 for other types and
                // 45/15/20/20 for types 1 and 9, both totaling 98. The reload then runs for either
                // layout.
                if (AppSettings.gameType != 1 && AppSettings.gameType != 9)
                {
                    LobbyDataTemplate.ColumnDefinitions[0].Width = 45 * App.WidthFraction;
                    LobbyDataTemplate.ColumnDefinitions[1].Width = 18 * App.WidthFraction;
                    LobbyDataTemplate.ColumnDefinitions[2].Width = 15 * App.WidthFraction;
                    LobbyDataTemplate.ColumnDefinitions[3].Width = 20 * App.WidthFraction;
                    tableType2.IsVisible = true;
                    row3.IsVisible = false;
                }
                else
                {
                    LobbyDataTemplate.ColumnDefinitions[0].Width = 45 * App.WidthFraction;
                    LobbyDataTemplate.ColumnDefinitions[1].Width = 15 * App.WidthFraction;
                    LobbyDataTemplate.ColumnDefinitions[2].Width = 20 * App.WidthFraction;
                    LobbyDataTemplate.ColumnDefinitions[3].Width = 20 * App.WidthFraction;
                    tableType2.IsVisible = false;
                    row3.IsVisible = true;
                }

                (this.Detail.BindingContext as PopularTablesLobbyViewModel).loadGames();
            }
            catch (Exception ex)
            {
                DependencyService.Get<IMessage>().LongAlert(ex.Message);
                DependencyService.Get<CrashlyticsHelper_Interface>().SendErrorReport("NewGameLobby.cs", ex.StackTrace, ex.Message);
            }
        }
    }
}
