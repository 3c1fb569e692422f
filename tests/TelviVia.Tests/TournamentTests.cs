/*
 * Drives the running app through AppHarness text commands such as "tap X", "back" and "wait N",
 * and asserts on the text dump of the screen that comes back. The tests cover the tournament
 * lobby, the details page, registration, unregistering and joining. Each test starts with LogIn.
 * WaitScreen polls the dump until a text appears, and Printed captures console output, where the
 * device writes its toasts. Tests share static app state (App.objMainUserViewModel,
 * TournamentFilters, ModCommon.RunningTourneyList) and live balances, so balance checks compare
 * against values read before acting.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Rg.Plugins.Popup.Services;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.GlobalTournaments;
using TelviVia.Views.Lobby;
using Xamarin.Forms;
using Xunit;

namespace TelviVia.Tests
{
    public class TournamentTests
    {
        /// <summary>Starts the app, logs in and waits for the tournament lobby's list.</summary>
        private static void LogIn(string email = "real@telvivia.test", string password = "secret1")
        {
            // Pops every open popup without animation inside AppHarness.OnUi, so a dialog left by
            // an earlier test cannot cover the login screen.
            AppHarness.OnUi(() => { while (PopupNavigation.Instance.PopupStack.Count > 0) PopupNavigation.Instance.PopAsync(false); return true; });
            AppHarness.LogIn(email, password);
            // The first lobby tournament's name appearing is the sign that the tournaments tab has
            // finished loading.
            WaitScreen("Daily Hold'em Freezeout", "tap lblTabTournaments");
        }

        /// <summary>Runs the commands, then waits until the screen shows the text.</summary>
        private static string WaitScreen(string text, params string[] commands)
        {
            // Runs the commands once, then re-reads the screen every 50 ms. Called with no
            // commands, it only polls.
            string screen = AppHarness.Run(commands);
            Stopwatch watch = Stopwatch.StartNew();
            while (!screen.Contains(text))
            {
                // Fails after 10 seconds and puts the last screen dump in the message to show what
                // was visible instead.
                Assert.True(watch.ElapsedMilliseconds < 10000, "timed out waiting for '" + text + "' on\n" + screen);
                Thread.Sleep(50);
                screen = AppHarness.Screen();
            }
            return screen;
        }

        /// <summary>Runs the commands and returns what the device printed (toasts) meanwhile.</summary>
        private static string Printed(params string[] commands)
        {
            // Keeps the real writer so it can be put back, because Console.SetOut changes output
            // for the whole process.
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                AppHarness.Run(commands);
                // The pause and the extra screen read give toasts raised by the last tap time to
                // print before capture stops.
                Thread.Sleep(300);
                AppHarness.Screen();
            }
            finally
            {
                // Restores the console in finally, even when Run throws, so later tests do not
                // keep writing into this StringWriter.
                Console.SetOut(console);
            }
            return printed.ToString();
        }

        private static void OpenDetails(string name)
        {
            // The details page counts as loaded once its lblRegistered element is in the dump.
            WaitScreen("[lblRegistered]", "tap " + name);
        }

        private static void PayAndRegister(string option)
        {
            // BtnOk in the dump means the payment dialog is open. The 500 ms wait then lets it
            // settle before the payment option is tapped.
            WaitScreen("[BtnOk]", "tap BtnRegister");
            AppHarness.Run("wait 500", "tap " + option, "tap BtnOk");
        }

        [Fact]
        public void LobbyShowsTournamentsByTabAndFilter()
        {
            LogIn();
            // The header's menu icon opens and closes the side menu here too.
            Assert.Contains("MenuOption [MenuOption]", AppHarness.Run("tap ImgMenuOption"));
            Assert.DoesNotContain("MenuOption [MenuOption]", AppHarness.Run("tap ImgMenuOption"));
            string omaha = WaitScreen("Bounty Hunter PLO", "tap BtnOmaha");
            Assert.DoesNotContain("Daily Hold'em Freezeout", omaha);

            // Toggling all four game types in the Game filter leaves nothing to list, so the
            // no-data image must show.
            AppHarness.Run("tap BtnAllGames", "tap BtnFilter", "tap Game", "tap Texas SNG", "tap Omaha SNG", "tap Texas MTT", "tap Omaha MTT", "tap BtnFilter");
            string none = AppHarness.Screen();
            Assert.Contains("[ImgNoDataFound]", none);
            Assert.DoesNotContain("Bounty Hunter PLO", none);

            AppHarness.Run("tap BtnFilter", "tap Others", "tap Hide Full", "tap BtnFilter");
            // Clear must restore the list and also reset the static b_HideFullTourn flag that Hide
            // Full set.
            string cleared = WaitScreen("Daily Hold'em Freezeout", "tap BtnFilter", "tap Clear");
            Assert.DoesNotContain("[ImgNoDataFound]", cleared);
            Assert.False(TelviVia.Models.TournamentFilters.b_HideFullTourn);
        }

        [Fact]
        public void DetailsShowTablesAndPlayersOfRunningTournament()
        {
            LogIn();
            OpenDetails("Heads-Up Omaha Hyper");
            PayAndRegister("LblPayCash");
            WaitScreen("[ActiveTourneyList]");
            AppHarness.Run("tap ImgCancel", "back");

            // The home tab's upcoming list opens the details with the row's TourID and Password.
            dynamic row = new MTTTables.MTTGameTable { TourID = 307, Password = "" };
            // Pushes the details page modally on the UI thread with tournament 307, as a home-tab
            // row would.
            AppHarness.OnUi(() => Application.Current.MainPage.Navigation.PushModalAsync(new TournamentGameDetails(row.TourID, true, row.Password)));
            string tables = WaitScreen("Status : Running");
            Assert.Contains("Players : 2/2", tables);
            // Only the part after lv_Games is searched, so the same numbers in the header cannot
            // satisfy the checks.
            string rows = tables.Substring(tables.IndexOf("[lv_Games]"));
            Assert.Contains("Label \"2\"", rows);
            Assert.Contains("Label \"3000\"", rows);

            // Its blinds go up level by level (a level of this tournament lasts two seconds).
            string blinds = System.Text.RegularExpressions.Regex.Match(rows, "Label \"(\\d+/\\d+)\"").Groups[1].Value;
            Assert.NotEqual("", blinds);
            var page = (TournamentGameDetails)AppHarness.Top();
            // Sleeping 2.5 s, longer than a level, before reloading means the blinds label must
            // change within the next 5 seconds.
            Thread.Sleep(2500);
            AppHarness.OnUi(() => { page.LoadTournamentDetails(); return true; });
            Stopwatch watch = Stopwatch.StartNew();
            while (AppHarness.Screen().Contains("Label \"" + blinds + "\""))
            {
                Assert.True(watch.ElapsedMilliseconds < 5000, "the blinds stay " + blinds);
                Thread.Sleep(50);
            }

            string players = AppHarness.Run("tap BtnPlayers");
            Assert.Contains("\"RealRon\"", players);
            Assert.Contains("\"Player 1\"", players);
            Assert.Contains("\"Table ID : 1\"", players);
        }

        [Fact]
        public void RegisterPayingCashThenUnregisterReturnsFee()
        {
            LogIn();
            // Cash is read before registering, so the 11 deducted for the fee and its later refund
            // are checked against it.
            double cash = App.objMainUserViewModel.PlayerChip;
            OpenDetails("Daily Hold'em Freezeout");
            PayAndRegister("LblPayCash");
            AppHarness.WaitFor(() => App.objMainUserViewModel.PlayerChip == cash - 11);
            WaitScreen("You are registered", "tap BtnTables");

            WaitScreen("[BtnOk]", "tap BtnRegister");
            // A second registration on the same tournament is refused, and the refusal arrives
            // only as a printed toast.
            Assert.Contains("You are already Registered for this tournament", Printed("wait 500", "tap LblPayCash", "tap BtnOk"));
            AppHarness.Run("tap BtnCancel", "tap BtnUnregister", "tap lblBtnConfirm");
            AppHarness.WaitFor(() => App.objMainUserViewModel.PlayerChip == cash);
            WaitScreen("You are not registered");
        }

        [Fact]
        public void RegisterWithTourneyChipsVipPointsOrTicketTakesThatBalance()
        {
            LogIn();
            var user = App.objMainUserViewModel;
            // Starting balances, so each payment option can be checked to take only its own
            // balance.
            double chips = user.PlayerTourneyChips, vip = user.VIPChips, cash = user.PlayerChip;

            OpenDetails("Turbo Sit & Go 6-Max");
            PayAndRegister("LblTournyChips");
            AppHarness.WaitFor(() => user.PlayerTourneyChips == chips - 50);
            AppHarness.Run("back");

            OpenDetails("Bounty Hunter PLO");
            PayAndRegister("LblVIPPoints");
            AppHarness.WaitFor(() => user.VIPChips == vip - 300);
            AppHarness.Run("back");

            OpenDetails("Daily Hold'em Freezeout");
            PayAndRegister("LblUseTickets");
            WaitScreen("You are registered", "tap BtnTables");
            // A ticket entry must leave the cash balance unchanged.
            Assert.Equal(cash, user.PlayerChip);

            // Unregisters from tournaments 301, 302 and 303 straight over the socket, then
            // requests CREDITINFO so the refunded balances are pushed back to the view model and
            // other tests start from them.
            foreach (string id in new[] { "301", "302", "303" })
                user.objAsyncSocketClient.SendCommand.Execute("UNREGISTERPLAYER\t" + id + "\tM\n");
            user.objAsyncSocketClient.SendCommand.Execute("CREDITINFO\n");
            AppHarness.WaitFor(() => user.PlayerTourneyChips == chips && user.VIPChips == vip);
        }

        [Fact]
        public void TooLittleBalanceIsRefused()
        {
            // A second account is used for a cash balance too small for the fee.
            LogIn("play@telvivia.test", "secret2");
            OpenDetails("Bounty Hunter PLO");
            WaitScreen("[BtnOk]", "tap BtnRegister");
            Assert.Contains("[toast] Not Enough Balance to register", Printed("wait 500", "tap LblPayCash", "tap BtnOk"));
            AppHarness.Run("tap BtnCancel");
            Assert.Contains("You are not registered", AppHarness.Screen());
        }

        [Fact]
        public void BountyTournamentShowsBountyInformation()
        {
            LogIn();
            OpenDetails("Bounty Hunter PLO");
            string bounty = WaitScreen("Progressive", "tap BtnBountyInfo");
            Assert.Contains("[LblBountyFeesTxt] \"10\"", bounty);
            Assert.Contains("Half of each bounty", bounty);
            AppHarness.Run("tap lblOK");
            Assert.IsType<TournamentGameDetails>(AppHarness.Top());
        }

        [Fact]
        public void StartedTournamentIsOfferedToJoin()
        {
            LogIn();
            OpenDetails("Heads-Up Hyper");
            PayAndRegister("LblPayCash");
            WaitScreen("Heads-Up Hyper", "wait 500");
            WaitScreen("[ActiveTourneyList]");
            // Tapping join with no tournament selected only raises a toast.
            Assert.Contains("[toast] Please select tournament to join!", Printed("tap ImgJoin"));

            // Tapping a running tournament's row marks it with the Tourney_TickOn image.
            Assert.Contains("Tourney_TickOn", AppHarness.Run("tap Heads-Up Hyper"));
            AppHarness.Run("tap ImgJoin");
            // Joining clears RunningTourneyList, and the game table whose title holds the "306-1"
            // tag must appear within 30 seconds.
            Assert.Empty(ModCommon.RunningTourneyList);
            AppHarness.WaitFor(() => AppHarness.Top() is Views.GameTables.GameTable && AppHarness.Screen().Contains("Heads-Up Hyper [306-1]"), 30000);
            // Leaves the game tables so later tests start without an open table.
            AppHarness.LeaveTables();
        }
    }
}
