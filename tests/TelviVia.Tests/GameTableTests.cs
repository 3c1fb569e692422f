using System.Linq;
using System.Threading.Tasks;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.GameTables;
using TelviVia.Views.GameTables;
using TelviVia.Views.GameTables.SubViews;
using TelviVia.Views.Lobby;
using Xamarin.Forms;
using Xunit;

namespace TelviVia.Tests
{
    public class GameTableTests
    {
        private static void LogInPlayMoney()
        {
            SettingsImplementationChanges.IsRememberMe = false;
            SettingsImplementationChanges.App_Id = string.Empty;
            AppHarness.Start();
            AppHarness.Run("type txtEmail play@telvivia.test", "type txtPassword secret2", "tap btnLogin");
            AppHarness.WaitFor(() => Application.Current.MainPage is NavigationPage nav && nav.CurrentPage is MainTabPage);
        }

        /// <summary>The seeded play-money table Kyoto (201), as the lobby's row gives it.</summary>
        private static Models.Table Kyoto()
        {
            return new Models.Table
            {
                tableid = "201", GameID = "1", MoneyType = "P", Blinds = "10/20", StakeAmt = "10/20", StakeType = "NL",
                Maxplayers = "9", WaitingPlrs = "0", Min_Limit = "2000", Max_Limit = "10000", GameSpeed = "Normal",
                RPercent = "5", MRake = "1", TableName = "Kyoto", ShowGameType = "NLH"
            };
        }

        /// <summary>
        /// A table view model joins the table over its own socket as a watcher, fills its seats from
        /// the server's PLAYERS lines, takes a seat with a buy-in from the balance (RESERVE, credit
        /// form, LOGIN) and gives the stack back when it leaves.
        /// </summary>
        /// <summary>
        /// A table view model joins the table over its own socket as a watcher, and its seat
        /// controls fill from the server's PLAYERS lines (forwarded through BaseGameTable as the
        /// game table does); a free seat tapped reserves it, the credit form's LOGIN seats the
        /// player with the buy-in from the balance, and leaving gives the stack back.
        /// </summary>
        [Fact]
        public void JoinWatchSitAndLeaveTable()
        {
            LogInPlayMoney();
            bool creditForm = false;
            var table = new BaseGameTable(201, "Kyoto");
            CSTPlayerControl[] players = null;
            GameTablesViewModel vm = AppHarness.OnUi(() =>
            {
                players = Enumerable.Range(1, 9).Select(i => new CSTPlayerControl { PlayerSeatPosition = i, PlayerControlState = PlayerState.AVIALABLETOSEAT }).ToArray();
                foreach (CSTPlayerControl player in players) player.SetBaseTableEvent(table);
                var model = new GameTablesViewModel(Kyoto());
                model.SetAllPlayerAction = (cmd, args) => { };
                model.OpenPlayerSeatControlAction = () => { };
                model.SetPlayerSeatControlAction = () => { };
                model.IsTourneyWatcher = watcher => { };
                model.SetReserveUnReserveAction = (seat, isReserved) => { };
                model.OpenCustomCreditPopup = () => creditForm = true;
                model.UpdateGameTablePlayerCommands += e =>
                {
                    table.NotifyPlayerControl(e.playerSeatNo, e.command, e.objCommandDetails);
                    return Task.CompletedTask;
                };
                model.SetAnimationDuration(false);
                return model;
            });
            AppHarness.WaitFor(() => players.Count(p => p.PlayerControlState == PlayerState.SEATED) == 5);
            Assert.Equal("Ava", players[0].OBJPlayerModel.PlayerDisplayName);
            Assert.Equal(-1, vm.MySeatNo);
            Assert.Equal("Kyoto [201]", vm.TableNameId);

            double before = App.objMainUserViewModel.PlayerPlayChip;
            players[6].OnSeatHereClicked += (action, seat) => vm.objAsyncSocketClient.SendCommand.Execute(
                "RESERVE\tplay@telvivia.test\t" + seat + "\t1\t201\t0\tP\t10\t20\t2000\n");
            AppHarness.OnUi(() => { players[6].SendTapped(); return true; });
            AppHarness.WaitFor(() => creditForm);
            vm.objAsyncSocketClient.SendCommand.Execute("LOGIN\tplay@telvivia.test\t7\t1\t201\t3000\tP\t10\t20\t2000\n");
            AppHarness.WaitFor(() => vm.MySeatNo == 7 && players[6].PlayerControlState == PlayerState.SEATED);
            Assert.Equal(3000, players[6].OBJPlayerModel.PlayerCredit);
            AppHarness.WaitFor(() => App.objMainUserViewModel.PlayerPlayChip == before - 3000);

            vm.isCloseApplication = true;
            vm.objAsyncSocketClient.SendCommand.Execute("LOGGEDOUTPLAYER\t1\t201\tplay@telvivia.test\t7\n");
            AppHarness.WaitFor(() => vm.MySeatNo == -1 && players[6].PlayerControlState == PlayerState.AVIALABLETOSEAT);
            AppHarness.WaitFor(() => App.objMainUserViewModel.PlayerPlayChip == before);
        }
    }
}
