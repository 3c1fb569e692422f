using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using StandInServer;
using TelviVia.Host;
using TelviVia.UtilityClasses;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using TelviVia.Views.GameTables;
using Xunit;

namespace TelviVia.Tests
{
    /// <summary>The tournament table on the page, joined from the auto-popup, against the stand-in server.</summary>
    public class TournamentTableTests
    {
        /// <summary>
        /// Logs in, adds a fresh copy of a heads-up tournament (another test may have played the
        /// seed's one in this run), registers, gives the player the chips (when above 0) as it
        /// starts and joins its table from the auto-popup.
        /// </summary>
        static Tournament Join(string email, string password, int from, int id, string name, string way, int levelSeconds, decimal chips)
        {
            AppHarness.LogIn(email, password);
            ServerState state = HostApp.Server.State;
            Tournament t;
            lock (state.Sync)
            {
                t = JsonConvert.DeserializeObject<Tournament>(JsonConvert.SerializeObject(state.FindTournament(from)));
                t.TourID = id;
                t.Name = name;
                t.StartUtc = state.FindTournament(from).StartUtc;
                state.Tournaments.Add(t);
                Tourneys.Extras(state).Payments.Add(new TourneyPayment { TourID = id, LevelSeconds = levelSeconds });
            }
            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute($"REGISTERPLAYER\t{id}\t{email}\t\tR\t127.0.0.1\t{way}\tdevice\n");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("[ActiveTourneyList]") && AppHarness.Screen().Contains("\"" + name + "\""), 30000);
            if (chips > 0)
                lock (state.Sync) Tourneys.Run(t).Seats.First(s => s.Email == email).Chips = chips;
            AppHarness.Run("tap " + name, "tap ImgJoin");
            AppHarness.WaitFor(() => AppHarness.Top() is GameTable && AppHarness.Screen().Contains($"{name} [{id}-1]"), 30000);
            return t;
        }

        /// <summary>
        /// Registered in Rebuy Duel (real money, heads-up, 3-second levels), the player joins from
        /// the auto-popup; the table shows the blinds and the level time; the table menu's Add Chips
        /// takes the rebuy, the add-on offered at the third level is taken, turns are checked or
        /// called; at the end the winner notice shows and the table closes.
        /// </summary>
        [Fact]
        public void TournamentTableShowsLevelAndClosesAfterTheWinner()
        {
            Tournament t = Join("real@telvivia.test", "secret1", 308, 318, "Rebuy Duel", "RM", 3, 0);
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("\"Level Time: 00:0") && Regex.IsMatch(AppHarness.Screen(), "\"Blinds:\\d+ / \\d+ \\(0\\)\""));
            AppHarness.Run("tap imgSlider", "tap Add Chips");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("[lblRebuy] \"Rebuy : 1/1\""));
            AppHarness.WaitFor(() =>
            {
                string screen = AppHarness.Screen();
                if (screen.Contains("[ImgAddOn]")) AppHarness.Run("tap ImgAddOn");
                else if (screen.Contains("Button [btnCheck]")) AppHarness.Run("tap btnCheck");
                else if (screen.Contains("Button [btnCall]")) AppHarness.Run("tap btnCall");
                return screen.Contains("\"Dear real@telvivia.test,\"");
            }, 90000);
            Assert.Contains("Tournament finished", AppHarness.Screen());
            // The prize: the two entries' buy-ins, the rebuy's and the add-on's.
            lock (HostApp.Server.State.Sync) Assert.Equal(400, Tourneys.Run(t).Prize);
            AppHarness.WaitFor(() => !(AppHarness.Top() is GameTable) && ModCommon.ActiveGameList.Count == 0, 15000);
        }

        /// <summary>With 500 chips against 1000 the player ranks second: the table and the slider menu's TourneyInfo say so.</summary>
        [Fact]
        public void TourneyInfoShowsTheRankFromTheStacks()
        {
            Join("real@telvivia.test", "secret1", 306, 326, "Rank Duel", "O", 120, 500);
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("[lblMyRank] \"Rank 2\""), 30000);
            AppHarness.Run("tap imgSlider", "tap Table Info");
            AppHarness.WaitFor(() => AppHarness.Top() is TourneyInfo && AppHarness.Screen().Contains("\"Highest Stack : \""), 30000);
            Assert.Matches("\"My Position : \"[^\\n]*\\n\\s*Label \"2\"", AppHarness.Screen());
            AppHarness.Run("back");
            AppHarness.LeaveTables();
        }

        /// <summary>
        /// Heads-up (one place paid), ready to deal in the slide-up panel: the ICM table offers the
        /// prize of 5 in proportion to the stacks; rejected, play goes on; offered again and
        /// accepted, the tournament ends with the deal's amount.
        /// </summary>
        [Fact]
        public void IcmDealIsRejectedThenAccepted()
        {
            Tournament t = Join("real@telvivia.test", "secret1", 306, 336, "Deal Duel", "O", 120, 1500);
            OfferDeal();
            decimal mine, all;
            lock (HostApp.Server.State.Sync)
            {
                mine = Tourneys.Run(t).Seats.First(s => s.Email != null).Chips;
                all = Tourneys.Run(t).Seats.Sum(s => s.Chips);
            }
            Assert.Matches("\"real@telvivia.test\"[^\\n]*\\n\\s*Label \"" + Regex.Escape(WebApi.Num(System.Math.Round(5 * mine / all, 2))) + "\"", AppHarness.Screen());
            AppHarness.Run("tap ImgReject");
            AppHarness.WaitFor(() => !AppHarness.Screen().Contains("[TourneyDealView]") && AppHarness.Screen().Contains("\"Level Time: "));
            OfferDeal();
            string amount = Regex.Match(AppHarness.Screen(), "\"real@telvivia.test\"[^\\n]*\\n\\s*Label \"([\\d.]+)\"").Groups[1].Value;
            AppHarness.Run("tap ImgAccept");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("won " + amount + " which"), 30000);
            Assert.Contains("Tournament finished", AppHarness.Screen());
            // The finished table closes itself a few seconds later (its exit would otherwise reach the next test's app).
            AppHarness.WaitFor(() => !(AppHarness.Top() is GameTable) && ModCommon.ActiveGameList.Count == 0, 15000);
        }

        /// <summary>Swipes up the slide-up panel, sets "Ready to deal" and closes the panel (sending ICM true) until the deal shows; turns are checked or called meanwhile.</summary>
        static void OfferDeal()
        {
            AppHarness.WaitFor(() =>
            {
                string screen = AppHarness.Screen();
                if (screen.Contains("[ImgAccept]")) return true;
                if (screen.Contains("[swReadyToDeal] [off]")) AppHarness.Run("toggle swReadyToDeal");
                if (screen.Contains("[swReadyToDeal]")) AppHarness.Run("tap BottomMenuBG");
                else if (screen.Contains("Button [btnCheck]")) AppHarness.Run("tap btnCheck");
                else if (screen.Contains("Button [btnCall]")) AppHarness.Run("tap btnCall");
                else AppHarness.Run("swipe MainGridLayout up");
                return false;
            }, 60000);
        }
    }
}
