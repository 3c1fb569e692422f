using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Rg.Plugins.Popup.Services;
using StandInServer;
using TelviVia.UtilityClasses;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using TelviVia.Views.Lobby;
using TelviVia.Views.CommanPages;
using Xamarin.Forms;
using Xunit;

namespace TelviVia.Tests
{
    public class HandHistoryTests
    {
        static long nextHand = 880000;

        /// <summary>
        /// Logs in through the login page as the real-money player and closes the banners.
        /// </summary>
        internal static void LogIn()
        {
            SettingsImplementationChanges.IsRememberMe = false;
            SettingsImplementationChanges.App_Id = string.Empty;
            while (AppHarness.OnUi(() => PopupNavigation.Instance.PopupStack.Count) > 0)
                AppHarness.OnUi(() => PopupNavigation.Instance.RemovePageAsync(PopupNavigation.Instance.PopupStack.Last(), false));
            AppHarness.Start();
            AppHarness.Run("type txtEmail real@telvivia.test", "type txtPassword secret1", "tap btnLogin");
            AppHarness.WaitFor(() => Application.Current.MainPage is NavigationPage nav && nav.CurrentPage is MainTabPage);
            AppHarness.WaitFor(() => AppHarness.Top() is NotificationBaners);
            AppHarness.Run("back");
        }

        /// <summary>
        /// A hand at the Amsterdam table: RealRon (seat 2, Ah Kh) raises, Ava (seat 1) calls, the
        /// board comes and RealRon wins with a pair of aces; or, when won is false, Ava's pair of
        /// queens wins against RealRon's ace high, recorded as the dealer records a hand.
        /// </summary>
        internal static HandRecord RecordHand(bool won, DateTime date)
        {
            var h = new HandRecord
            {
                HandNumber = nextHand++, TableId = "101", TableName = "Amsterdam", GameID = 1, GameType = "TEXAS", MoneyType = "R",
                SmallBlind = 0.05m, BigBlind = 0.10m, DealerSeat = 1, DateUtc = date,
                Board = new List<int> { 12, 20, 3, 30, 45 },
            };
            h.Players.Add(new HandPlayer { Seat = 1, Name = "Ava", Email = "", UserId = "", Cards = new List<int> { 23, 36 }, Shown = true });
            h.Players.Add(new HandPlayer { Seat = 2, Name = "RealRon", Email = "real@telvivia.test", UserId = "1001", Cards = new List<int> { 38, won ? 37 : 11 }, Shown = true });
            h.Actions.Add(new HandAction { Street = "PREFLOP", Seat = 1, Name = "Ava", Action = "SB", Amount = 0.05m, Stack = 9.95m });
            h.Actions.Add(new HandAction { Street = "PREFLOP", Seat = 2, Name = "RealRon", Action = "BB", Amount = 0.10m, Stack = 7.9m });
            h.Actions.Add(new HandAction { Street = "PREFLOP", Seat = 1, Name = "Ava", Action = "Raise", Amount = 0.30m, Stack = 9.7m });
            h.Actions.Add(new HandAction { Street = "PREFLOP", Seat = 2, Name = "RealRon", Action = "Call", Amount = 0.30m, Stack = 7.7m });
            h.Actions.Add(new HandAction { Street = "FLOP", Seat = 1, Name = "Ava", Action = "Check", Stack = 9.2m });
            h.Actions.Add(new HandAction { Street = "FLOP", Seat = 2, Name = "RealRon", Action = "Bet", Amount = 0.50m, Stack = 7.2m });
            h.Actions.Add(new HandAction { Street = "FLOP", Seat = 1, Name = "Ava", Action = "Call", Amount = 0.50m, Stack = 9.2m });
            h.Actions.Add(new HandAction { Street = "TURN", Seat = 1, Name = "Ava", Action = "Check", Stack = 9.2m });
            h.Actions.Add(new HandAction { Street = "TURN", Seat = 2, Name = "RealRon", Action = "Check", Stack = 7.2m });
            h.Actions.Add(new HandAction { Street = "RIVER", Seat = 1, Name = "Ava", Action = "Check", Stack = 9.2m });
            h.Actions.Add(new HandAction { Street = "RIVER", Seat = 2, Name = "RealRon", Action = "Check", Stack = 7.2m });
            int winner = won ? 2 : 1;
            h.Pots.Add(new PotRecord { PotId = 0, Amount = 1.60m, HandName = "One Pair", Winners = { winner }, Shares = { 1.60m }, Stacks = { won ? 8.8m : 10.8m } });
            foreach (HandPlayer p in h.Players)
            {
                p.Committed = 0.80m;
                p.Won = p.Seat == winner ? 1.60m : 0;
                p.Net = p.Won - p.Committed;
            }
            lock (TelviVia.Host.HostApp.Server.State.Sync) TelviVia.Host.HostApp.Server.State.Hands.Add(h);
            return h;
        }

        internal static void CloseAll()
        {
            while (AppHarness.OnUi(() => PopupNavigation.Instance.PopupStack.Count) > 0)
                AppHarness.OnUi(() => PopupNavigation.Instance.RemovePageAsync(PopupNavigation.Instance.PopupStack.Last(), false));
        }

        /// <summary>
        /// Opens the replayer's filter as the side menu's Replayer does and searches.
        /// </summary>
        static string OpenFilterAndSearch()
        {
            AppHarness.OnUi(() => { MessagingCenter.Send((App)Application.Current, "OPENVISUALIZERFILTER", new[] { "0" }); return true; });
            AppHarness.WaitFor(() => AppHarness.Top() is SelectHandForVisualizer);
            return AppHarness.Run("tap btnSearch", "wait 500");
        }

        static string PathOf(string screen, string image) =>
            System.Text.RegularExpressions.Regex.Match(screen, "src=" + image + @"\s+(#\S+)").Groups[1].Value;

        [Fact]
        public void ReplayerFilterFindsHandsByDateAndResult()
        {
            LogIn();
            HandRecord won = RecordHand(true, DateTime.UtcNow);
            HandRecord lost = RecordHand(false, DateTime.UtcNow);
            string screen = OpenFilterAndSearch();
            Assert.Contains("\"" + won.HandNumber + "\"", screen);
            Assert.Contains("\"" + lost.HandNumber + "\"", screen);

            // Won hands only.
            screen = AppHarness.Run("tap " + PathOf(screen, "VisualizerWonHandsOff.png"), "tap btnSearch", "wait 500");
            Assert.Contains("\"" + won.HandNumber + "\"", screen);
            Assert.DoesNotContain("\"" + lost.HandNumber + "\"", screen);

            // A range with none: up to yesterday.
            AppHarness.Run("tap " + PathOf(screen, "VisualizerAllHandsOff.png"), "tap #0.1.1.6");
            AppHarness.OnUi(() => { ((XamForms.Controls.Calendar)TelviVia.Host.HostScreen.Find("CalendarCtrl").Element).RaiseDateClicked(DateTime.Today.AddDays(-1)); return true; });
            screen = AppHarness.Run("tap btnSearch", "wait 500");
            Assert.Contains(DateTime.Today.AddDays(-1).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture), screen);
            Assert.DoesNotContain("\"" + won.HandNumber + "\"", screen);
            CloseAll();
        }

        /// <summary>
        /// Seated at the real-money Amsterdam table, the player checks or calls each turn until
        /// the table has recorded the given number of hands; the table's slider menu is opened.
        /// Watching runs first, while the player only watches the table.
        /// </summary>
        static TelviVia.Views.GameTables.GameTable PlayAtTable(int hands, Action watching = null)
        {
            LogIn();
            AppHarness.Run("tap lblTabRingGames");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("\"Amsterdam\""));
            AppHarness.Run("tap Amsterdam");
            AppHarness.WaitFor(() => AppHarness.Top() is TelviVia.Views.GameTables.GameTable);
            var table = (TelviVia.Views.GameTables.GameTable)AppHarness.Top();
            watching?.Invoke();
            lock (TelviVia.Host.HostApp.Server.State.Sync) chipsBefore = TelviVia.Host.HostApp.Server.State.FindAccount("real@telvivia.test").RealChips;
            AppHarness.Run("tap Player6");
            AppHarness.WaitFor(() => AppHarness.Top() is CreditForm);
            AppHarness.Run("slide BlindsRangeSlider 5", "tap ImgSeatOnTable");
            AppHarness.WaitFor(() =>
            {
                string screen = AppHarness.Screen();
                if (screen.Contains("Button [btnCheck]")) AppHarness.Run("tap btnCheck");
                else if (screen.Contains("Button [btnCall]")) AppHarness.Run("tap btnCall");
                return table.tablePlayerHandList.Count >= hands;
            }, 90000);
            AppHarness.Run("tap imgSlider");
            return table;
        }

        /// <summary>
        /// The slider menu's Hand History says 'No Hands Played' before the player is dealt a hand.
        /// Two hands played at the table: it shows the last one dealt, its stages and players from
        /// the server; the table's list holds both, and tapping the first shows it.
        /// </summary>
        [Fact]
        public void TableHandsShowInTheSliderMenusHandHistory()
        {
            var table = PlayAtTable(2, () =>
            {
                AppHarness.Run("tap imgSlider", "tap Hand History");
                AppHarness.WaitFor(() => AppHarness.Screen().Contains("[lblNoHandsPlayed] \"No Hands Played\""));
                AppHarness.Run("back");
            });
            long[] hands = table.tablePlayerHandList.Select(h => h.HandNumber).OrderBy(n => n).ToArray();
            AppHarness.Run("tap Hand History");
            AppHarness.WaitFor(() => AppHarness.Top() is PlayerHandHistory && AppHarness.Screen().Contains("Hand Id : " + hands.Last()));
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("Pre-Flop") && AppHarness.Screen().Contains("\"RealRon\""));
            string screen = AppHarness.Run("tap Hand History", "wait 300");
            Assert.Contains("Hands ID: " + hands.Last(), screen);
            AppHarness.Run("tap Hands ID: " + hands[0]);
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("Hand Id : " + hands[0]));
            CloseAll();
            Leave();
        }

        static decimal chipsBefore;

        /// <summary>
        /// Leaves the table: a turn is answered first, then the exit popup confirms; once the
        /// server has the seat free, the balance is put back as it was (other tests read it).
        /// </summary>
        static void Leave()
        {
            AppHarness.LeaveTables();
            ServerState state = TelviVia.Host.HostApp.Server.State;
            AppHarness.WaitFor(() => { lock (state.Sync) return !state.Tables.First(t => t.TableId == "101").Seats.Contains("real@telvivia.test"); });
            Thread.Sleep(500);
            lock (state.Sync) state.FindAccount("real@telvivia.test").RealChips = chipsBefore;
        }

        /// <summary>
        /// The slider menu's Replayer opens the replayer's filter; the hand played at the table is
        /// found and replayed to its winner (or split); Stop clears it; closing returns to the table.
        /// </summary>
        [Fact]
        public void TableReplayerReplaysAHandPlayedThere()
        {
            var table = PlayAtTable(1);
            long hand = table.tablePlayerHandList[0].HandNumber;
            AppHarness.Run("tap Replayer");
            AppHarness.WaitFor(() => AppHarness.Top() is SelectHandForVisualizer);
            AppHarness.Run("tap btnSearch");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("\"" + hand + "\""));
            AppHarness.Run("tap " + hand, "wait 500", "tap BtnForward", "tap BtnForward", "tap BtnPlay");
            // The pot's winner, or the players who split it.
            Func<bool> won = () => System.Text.RegularExpressions.Regex.IsMatch(AppHarness.Screen(), "lblPlayerAction\\] \"(Winner|Split)");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("Hand Number : " + hand) && won(), 30000);
            AppHarness.Run("tap BtnStop");
            AppHarness.WaitFor(() => !won());
            AppHarness.Run("tap IconClose");
            AppHarness.WaitFor(() => AppHarness.Top() == table);
            Leave();
        }
    }
}
