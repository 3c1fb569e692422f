using Newtonsoft.Json;
using StandInServer;
using TelviVia.Host;
using TelviVia.UtilityClasses;
using TelviVia.Views.GameTables;
using Xunit;

namespace TelviVia.Tests
{
    /// <summary>The tournament table on the page, joined from the auto-popup, against the stand-in server.</summary>
    public class TournamentTableTests
    {
        /// <summary>
        /// Registered in Rebuy Duel (heads-up, 3-second levels), the player joins from the
        /// auto-popup; the table shows the blinds and the level time; turns are checked or called,
        /// a rebuy offered is taken with its 1X button; at the end the winner notice shows and the
        /// table closes.
        /// </summary>
        [Fact]
        public void TournamentTableShowsLevelAndClosesAfterTheWinner()
        {
            AppHarness.LogIn("play@telvivia.test", "secret2");
            // A fresh Rebuy Duel (another test may have played 308 in this run).
            ServerState state = HostApp.Server.State;
            lock (state.Sync)
            {
                Tournament t = JsonConvert.DeserializeObject<Tournament>(JsonConvert.SerializeObject(state.FindTournament(308)));
                t.TourID = 318;
                t.StartUtc = state.FindTournament(308).StartUtc;
                state.Tournaments.Add(t);
                Tourneys.Extras(state).Payments.Add(new TourneyPayment { TourID = 318, LevelSeconds = 3 });
            }
            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("REGISTERPLAYER\t318\tplay@telvivia.test\t\tR\t127.0.0.1\tRM\tdevice\n");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("[ActiveTourneyList]") && AppHarness.Screen().Contains("\"Rebuy Duel\""), 30000);
            AppHarness.Run("tap Rebuy Duel", "tap ImgJoin");
            AppHarness.WaitFor(() => AppHarness.Top() is GameTable && AppHarness.Screen().Contains("Rebuy Duel [318-1]"));
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("\"Level Time: 00:0") && System.Text.RegularExpressions.Regex.IsMatch(AppHarness.Screen(), "\"Blinds:\\d+ / \\d+ \\(0\\)\""));
            AppHarness.WaitFor(() =>
            {
                string screen = AppHarness.Screen();
                if (screen.Contains("Image [ImgRebuy1]")) AppHarness.Run("tap ImgRebuy1");
                else if (screen.Contains("Button [btnCheck]")) AppHarness.Run("tap btnCheck");
                else if (screen.Contains("Button [btnCall]")) AppHarness.Run("tap btnCall");
                return screen.Contains("\"Dear play@telvivia.test,\"");
            }, 90000);
            Assert.Contains("Tournament finished", AppHarness.Screen());
            AppHarness.WaitFor(() => !(AppHarness.Top() is GameTable) && ModCommon.ActiveGameList.Count == 0, 15000);
        }
    }
}
