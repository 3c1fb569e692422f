using System.Collections.Concurrent;
using System.Threading.Tasks;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.GameTables;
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
        [Fact]
        public void JoinWatchSitAndLeaveTable()
        {
            LogInPlayMoney();
            var seats = new ConcurrentDictionary<int, string>();
            bool creditForm = false;
            GameTablesViewModel vm = AppHarness.OnUi(() =>
            {
                var model = new GameTablesViewModel(Kyoto());
                model.SetAllPlayerAction = (cmd, args) => { };
                model.OpenPlayerSeatControlAction = () => { };
                model.SetPlayerSeatControlAction = () => { };
                model.IsTourneyWatcher = watcher => { };
                model.SetReserveUnReserveAction = (seat, isReserved) => { };
                model.OpenCustomCreditPopup = () => creditForm = true;
                model.UpdateGameTablePlayerCommands += e =>
                {
                    if (e.command == "SETDETAILS") seats[e.playerSeatNo] = e.objCommandDetails[4];
                    if (e.command == "CLEARDETAILS") seats.TryRemove(e.playerSeatNo, out _);
                    return Task.CompletedTask;
                };
                model.SetAnimationDuration(false);
                return model;
            });
            AppHarness.WaitFor(() => seats.Count == 5);
            Assert.Equal("Ava", seats[1]);
            Assert.Equal(-1, vm.MySeatNo);
            Assert.Equal("Kyoto [201]", vm.TableNameId);

            double before = App.objMainUserViewModel.PlayerPlayChip;
            vm.objAsyncSocketClient.SendCommand.Execute("RESERVE\tplay@telvivia.test\t7\t1\t201\t0\tP\t10\t20\t2000\n");
            AppHarness.WaitFor(() => creditForm);
            vm.objAsyncSocketClient.SendCommand.Execute("LOGIN\tplay@telvivia.test\t7\t1\t201\t3000\tP\t10\t20\t2000\n");
            AppHarness.WaitFor(() => vm.MySeatNo == 7 && seats.ContainsKey(7));
            AppHarness.WaitFor(() => App.objMainUserViewModel.PlayerPlayChip == before - 3000);

            vm.isCloseApplication = true;
            vm.objAsyncSocketClient.SendCommand.Execute("LOGGEDOUTPLAYER\t1\t201\tplay@telvivia.test\t7\n");
            AppHarness.WaitFor(() => vm.MySeatNo == -1 && !seats.ContainsKey(7));
            AppHarness.WaitFor(() => App.objMainUserViewModel.PlayerPlayChip == before);
        }
    }
}
