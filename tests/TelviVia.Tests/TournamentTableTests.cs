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
            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("REGISTERPLAYER\t308\tplay@telvivia.test\t\tR\t127.0.0.1\tRM\tdevice\n");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("[ActiveTourneyList]") && AppHarness.Screen().Contains("\"Rebuy Duel\""));
            AppHarness.Run("tap Rebuy Duel", "tap ImgJoin");
            AppHarness.WaitFor(() => AppHarness.Top() is GameTable && AppHarness.Screen().Contains("Rebuy Duel [308-1]"));
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("\"Level Time: 00:0") && AppHarness.Screen().Contains("\"Blinds:"));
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
