/*
 * Career statistics are tested over four hand records put once into the shared server's state,
 * then read back through the Career page. Each test logs in, records the hands if no earlier test
 * has, and opens the page from the side menu. Filter entries are picked by finding a label in the
 * rendered screen and tapping the first BoxView id after it. Results are read from the text of
 * named labels, the report list's row count and the chart entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using StandInServer;
using TelviVia.Host;
using TelviVia.Views.Career;
using Xamarin.Forms;
using Xunit;

namespace TelviVia.Tests
{
    /// <summary>
    /// Career statistics, opened from the side menu, over hands recorded in the server state at
    /// the six-card Omaha table Helsinki (108, which no other test plays).
    /// </summary>
    public class CareerTests
    {
        /// <summary>
        /// Seat 1 of every recorded hand carries this email, and Open logs in with it, so the hands
        /// count as the logged-in player's.
        /// </summary>
        const string Me = "real@telvivia.test";
        /// <summary>
        /// The server lasts for the whole run, so without this guard each test's Open would add the
        /// four hands again and change every figure.
        /// </summary>
        static bool recorded;

        /// <summary>
        /// Today: a won 3-bet pot with a flop bet at the showdown, a small blind folded, a limp
        /// folded on the flop. Three days ago: a small blind folded.
        /// </summary>
        static void RecordHands()
        {
            if (recorded) return;
            recorded = true;
            DateTime now = DateTime.UtcNow;
            // Hands is changed under State.Sync, the same lock the tests take when they read
            // server state.
            lock (HostApp.Server.State.Sync)
            {
                // RealRon is the big blind, Uma raises to 3, RealRon re-raises to 9 (the 3-bet)
                // and is called. He bets 10 on the flop, is called, and five board cards mean a
                // showdown, netting 19.
                HostApp.Server.State.Hands.Add(Hand(980001, now, 19, 19, new[] { "2 SB 0.5", "1 BB 1", "2 Raise 3", "1 Raise 9", "2 Call 9" }, new[] { "1 Bet 10", "2 Call 10" }, 5));
                HostApp.Server.State.Hands.Add(Hand(980002, now, -0.5m, 0, new[] { "1 SB 0.5", "2 BB 1", "1 Fold 0.5" }, new string[0], 0));
                // A limp: the small blind calls 1, folds to Uma's flop bet of 2, and three board
                // cards mean the hand ended on the flop.
                HostApp.Server.State.Hands.Add(Hand(980003, now, -1, 0, new[] { "1 SB 0.5", "2 BB 1", "1 Call 1", "2 Check 0" }, new[] { "2 Bet 2", "1 Fold 0" }, 3));
                // Dated three days back so the day, week and month tabs can show different session
                // counts.
                HostApp.Server.State.Hands.Add(Hand(980004, now.AddDays(-3), -0.5m, 0, new[] { "1 SB 0.5", "2 BB 1", "1 Fold 0.5" }, new string[0], 0));
            }
        }

        /// <summary>
        /// Seat 2's net is the negation of seat 1's. Each action line is "seat action amount",
        /// split on spaces, with the name chosen from the seat.
        /// </summary>
        static HandRecord Hand(long number, DateTime date, decimal net, decimal won, string[] preflop, string[] flop, int board)
        {
            var h = new HandRecord { HandNumber = number, TableId = "108", TableName = "Helsinki", GameID = 23, GameType = "OMAHA6", MoneyType = "R", SmallBlind = 0.5m, BigBlind = 1, DateUtc = date };
            h.Players.Add(new HandPlayer { Seat = 1, Name = "RealRon", Email = Me, UserId = "", Cards = new List<int>(), Won = won, Net = net });
            h.Players.Add(new HandPlayer { Seat = 2, Name = "Uma", Email = "", UserId = "", Cards = new List<int>(), Won = 0, Net = -net });
            foreach (var (street, lines) in new[] { ("PREFLOP", preflop), ("FLOP", flop) })
                foreach (string[] f in lines.Select(l => l.Split(' ')))
                    h.Actions.Add(new HandAction { Street = street, Seat = int.Parse(f[0]), Name = f[0] == "1" ? "RealRon" : "Uma", Action = f[1], Amount = decimal.Parse(f[2], System.Globalization.CultureInfo.InvariantCulture) });
            // Card values are just 0 to board-1. Only the count says how far the hand went.
            h.Board = Enumerable.Range(0, board).ToList();
            return h;
        }

        /// <summary>Logs in and opens career statistics from the side menu.</summary>
        static Career Open()
        {
            AppHarness.LogIn(Me, "secret1");
            RecordHands();
            AppHarness.Run("tap ImgMenuOption", "tap BtnCareer");
            AppHarness.WaitFor(() => AppHarness.Top() is Career);
            return (Career)AppHarness.Top();
        }

        /// <summary>Picks an entry of the career menu: its tap area is the row's BoxView after the label.</summary>
        static void Filter(string entry)
        {
            // MTT sits under the Tournament entry, so Tournament is tapped first and its newly
            // opened screen is searched.
            string screen = AppHarness.Run("tap ImgCareerMenu");
            if (entry == "MTT") screen = AppHarness.Run("tap " + TapArea(screen, "Tournament"));
            AppHarness.Run("tap " + TapArea(screen, entry));
        }

        static string TapArea(string screen, string label)
        {
            // If the label is absent, IndexOf gives -1 and Substring throws. For example, "Label
            // \"PLO6\" ... BoxView  #4.1" yields "#4.1".
            string after = screen.Substring(screen.IndexOf("Label \"" + label + "\"", StringComparison.Ordinal));
            return Regex.Match(after, @"BoxView  (#[0-9.]+)").Groups[1].Value;
        }

        /// <summary>
        /// The six labels are read in this order. A label not on screen gives an empty string.
        /// </summary>
        static string[] Figures(string screen) =>
            new[] { "zero_count", "zero_count_one", "zero", "text3", "text4", "text6" }
                .Select(n => Regex.Match(screen, @"\[" + n + @"\] ""([^""]*)""").Groups[1].Value).ToArray();

        [Fact]
        public void DataTabShowsTheFiguresOfTheRecordedHands()
        {
            Open();
            Filter("PLO6");
            // The figures are not there at once after the filter, so the test waits for 67%, the
            // VPIP value.
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("[zero_count] \"67%\""));
            string screen = AppHarness.Screen();
            Assert.Contains("[LblHeader] \"PLO6\"", screen);
            // VPIP 2 of 3, PFR 1 of 3, WTSD 1 of 2 flops, WSSD 1 of 1, 3-bet 1 of 1, C-bet 1 of 1.
            Assert.Equal(new[] { "67%", "33%", "50%", "100%", "100%", "100%" }, Figures(screen));
        }

        [Fact]
        public void ReportTabListsTheSessionsByDayMonthAndLastSevenDays()
        {
            Career career = Open();
            Filter("PLO6");
            AppHarness.Run("tap LblReportTab");
            // One session today at table 108; 17.50 is 19 - 0.5 - 1.
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("[FrmDayTab]") && Rows(career) == 1);
            Assert.Contains("17.50", AppHarness.Screen());
            // The day chart spans the month before: today's 17.50 and the -0.50 of three days ago.
            Assert.Equal(17f, AppHarness.OnUi(() => career.FindByName<Microcharts.Forms.ChartView>("DayView").Chart.Entries.Sum(e => e.Value)));

            AppHarness.Run("tap lblWeek");
            // The week tab shows two sessions: today and three days ago.
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("[FrmWeekTab]") && Rows(career) == 2);
            // Nine points: the seven days with one more on each side.
            Assert.Equal(9, AppHarness.OnUi(() => career.FindByName<Microcharts.Forms.ChartView>("WeekView").Chart.Entries.Count()));
            // A filter change keeps the tab's seven days.
            Filter("Omaha");
            // Waiting for zero rows first makes the later count come from the new PLO6 load, not
            // the old list.
            AppHarness.WaitFor(() => Rows(career) == 0);
            Filter("PLO6");
            AppHarness.WaitFor(() => Rows(career) > 0);
            Assert.Equal(2, Rows(career));

            AppHarness.Run("tap lblMonth");
            // Near a month's start, three days back falls in the previous month, leaving one row
            // instead of two.
            int month = DateTime.UtcNow.AddDays(-3).Month == DateTime.UtcNow.Month ? 2 : 1;
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("[FrmMonthTab]") && Rows(career) == month);
        }

        /// <summary>
        /// -1 means no ItemsSource yet, which is kept apart from an empty list.
        /// </summary>
        static int Rows(Career career) =>
            AppHarness.OnUi(() => (career.FindByName<ListView>("LobbyGameHandList").ItemsSource as System.Collections.IEnumerable)?.Cast<object>().Count() ?? -1);

        [Fact]
        public void AFilterWithNoHandsShowsZeros()
        {
            Open();
            Filter("PLO6");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("[zero_count] \"67%\""));
            // No recorded hand is a tournament hand, so every figure drops to 0%.
            Filter("MTT");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("[zero_count] \"0%\""));
            Assert.Equal(new[] { "0%", "0%", "0%", "0%", "0%", "0%" }, Figures(AppHarness.Screen()));
        }

        [Fact]
        public void AReportRowOpensThatSessionsHands()
        {
            Open();
            Filter("PLO6");
            AppHarness.Run("tap LblReportTab");
            // A session row is named by the table id and today's UTC date as yyyyMMdd.
            string session = "108-" + DateTime.UtcNow.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            AppHarness.WaitFor(() => AppHarness.Screen().Contains(session));
            AppHarness.Run("tap " + session);
            AppHarness.WaitFor(() => AppHarness.Top() is TelviVia.Views.HandHistory.HandHistoryMenu && AppHarness.Screen().Contains("\"980001\""));
            string screen = AppHarness.Screen();
            // Today's three hands at the table; the one of three days ago is another session.
            Assert.Contains("\"980003\"", screen);
            Assert.DoesNotContain("980004", screen);
            AppHarness.Run("tap 980001");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("Hand Number : 980001"));
            screen = AppHarness.Run("tap IconClose");
            // The back icon has no name, so its id is taken from the screen left after the hand
            // detail closes.
            AppHarness.Run("tap " + Regex.Match(screen, @"src=icon_back  (#\S+)").Groups[1].Value);
            AppHarness.WaitFor(() => AppHarness.Top() is Career);
        }

        [Fact]
        public void InfoButtonOpensCareerNotice()
        {
            Open();
            AppHarness.Run("tap ImgInfo");
            AppHarness.WaitFor(() => AppHarness.Top() is CareerNotice);
            AppHarness.Run("tap ImgClosePopup");
            AppHarness.WaitFor(() => AppHarness.Top() is Career);
        }
    }
}
