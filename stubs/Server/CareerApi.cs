// Stand-in server, the career statistics of the web API, computed from the hands the dealer
// recorded (ServerState.Hands) in which the player sat.
// GetCareerTabData: {UserEmail, RptStartDate, RptEndDate, RptGraphStartDate, RptGraphEndDate
// ("MM/dd/yyyy"), FilterMainType ("G" ring games, "T" tournaments), FilterSubType (Texas, Omaha,
// OmahaHilo, BIGO, TexasRIT, OmahaRIT, Omaha5Card, OmahaRIT5Card, Omaha6Card, SNG, MTT)} →
//   CareerClubGameList  the sessions of the report period, newest first: the hands at one table on
//                       one day (UTC) {StartDate, Sessionid, TableId, GameID, HandsCount, Balance}
//   CareerGraphDataList the player's net by day of the graph period {Date, Balance}
//   VPIP, PFR, WTSD, WSSD, BET3, CBET  percentages over the report period's hands:
//     VPIP  hands with a pre-flop call, bet, raise or all-in (blinds are not voluntary)
//     PFR   hands with a pre-flop raise (or an all-in above the bet)
//     WTSD  of the hands in which the player saw the flop, those taken to the showdown
//     WSSD  of the showdowns, those in which the player won
//     BET3  of the hands in which the player acted pre-flop after one raise, those re-raised
//     CBET  of the hands in which the player made the last pre-flop raise and saw the flop, those
//           in which the player bet the flop before anyone else bet
// A filter or period with no hands gives empty lists and zeros.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class CareerApi
    {
        static readonly Dictionary<string, int[]> GameIds = new Dictionary<string, int[]>
        {
            ["Texas"] = new[] { 1 }, ["Omaha"] = new[] { 2 }, ["OmahaHilo"] = new[] { 3 }, ["BIGO"] = new[] { 21 },
            ["TexasRIT"] = new[] { 13 }, ["OmahaRIT"] = new[] { 14 }, ["Omaha5Card"] = new[] { 18 },
            ["OmahaRIT5Card"] = new[] { 19 }, ["Omaha6Card"] = new[] { 23 },
            ["SNG"] = new[] { 8, 10 }, ["MTT"] = new[] { 9, 11 },
        };

        static readonly int[] TournamentIds = { 8, 9, 10, 11 };

        /// <summary>Call with state.Sync held.</summary>
        public static string GetCareerTabData(ServerState state, JObject r)
        {
            Account account = state.FindAccount((string)r["UserEmail"]);
            var mine = new List<(HandRecord Hand, HandPlayer Me)>();
            if (account != null)
            {
                string main = (string)r["FilterMainType"] ?? "G";
                GameIds.TryGetValue((string)r["FilterSubType"] ?? "", out int[] ids);
                foreach (HandRecord h in state.Hands)
                {
                    bool tournament = TournamentIds.Contains(h.GameID);
                    if (ids == null || !ids.Contains(h.GameID) || tournament != (main == "T")) continue;
                    HandPlayer me = h.Players.FirstOrDefault(p => string.Equals(p.Email, account.Email, StringComparison.OrdinalIgnoreCase));
                    if (me != null) mine.Add((h, me));
                }
            }
            var report = InPeriod(mine, (string)r["RptStartDate"], (string)r["RptEndDate"]);
            var graph = InPeriod(mine, (string)r["RptGraphStartDate"], (string)r["RptGraphEndDate"]);

            var sessions = new JArray();
            foreach (var s in report.GroupBy(x => (x.Hand.TableId, x.Hand.DateUtc.Date)).OrderByDescending(g => g.Min(x => x.Hand.DateUtc)))
            {
                sessions.Add(new JObject
                {
                    ["StartDate"] = s.Min(x => x.Hand.DateUtc),
                    ["Sessionid"] = s.Key.TableId + "-" + s.Key.Date.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                    ["TableId"] = s.Key.TableId,
                    ["GameID"] = s.First().Hand.GameID,
                    ["HandsCount"] = s.Count(),
                    ["Balance"] = s.Sum(x => x.Me.Net),
                });
            }
            var days = new JArray();
            foreach (var d in graph.GroupBy(x => x.Hand.DateUtc.Date).OrderBy(g => g.Key))
                days.Add(new JObject { ["Date"] = d.Key, ["Balance"] = d.Sum(x => x.Me.Net) });

            int vpip = 0, pfr = 0, sawFlop = 0, showdowns = 0, wonShowdowns = 0, threeBetChances = 0, threeBets = 0, cbetChances = 0, cbets = 0;
            foreach (var (h, me) in report)
            {
                var pre = h.Actions.Where(a => a.Street == "PREFLOP").ToList();
                if (pre.Any(a => a.Seat == me.Seat && IsVoluntary(a))) vpip++;
                // The raises of the pre-flop round in order: an action whose bet is above the
                // highest bet before it.
                decimal top = 0;
                int raises = 0, lastRaiser = -1;
                bool chance = false, reRaised = false, raised = false;
                foreach (HandAction a in pre)
                {
                    bool isRaise = IsVoluntary(a) && a.Amount > top && top > 0;
                    if (a.Seat == me.Seat && IsVoluntary(a) || a.Seat == me.Seat && a.Action == "Fold")
                    {
                        if (raises == 1) { chance = true; if (isRaise) reRaised = true; }
                        if (isRaise) raised = true;
                    }
                    if (isRaise) { raises++; lastRaiser = a.Seat; }
                    top = Math.Max(top, a.Amount);
                }
                if (raised) pfr++;
                if (chance) { threeBetChances++; if (reRaised) threeBets++; }

                bool folded = h.Actions.Any(a => a.Seat == me.Seat && a.Action == "Fold");
                bool foldedPre = pre.Any(a => a.Seat == me.Seat && a.Action == "Fold");
                if (!foldedPre && h.Board.Count >= 3)
                {
                    sawFlop++;
                    int stayed = h.Players.Count(p => !h.Actions.Any(a => a.Seat == p.Seat && a.Action == "Fold"));
                    if (!folded && stayed > 1)
                    {
                        showdowns++;
                        if (me.Won > 0) wonShowdowns++;
                    }
                    if (lastRaiser == me.Seat)
                    {
                        cbetChances++;
                        HandAction firstBet = h.Actions.FirstOrDefault(a => a.Street == "FLOP" && a.Amount > 0 && IsVoluntary(a));
                        if (firstBet != null && firstBet.Seat == me.Seat) cbets++;
                    }
                }
            }
            int hands = report.Count;
            return new JObject
            {
                ["CareerClubGameList"] = sessions,
                ["CareerGraphDataList"] = days,
                ["VPIP"] = Percent(vpip, hands),
                ["PFR"] = Percent(pfr, hands),
                ["WTSD"] = Percent(showdowns, sawFlop),
                ["WSSD"] = Percent(wonShowdowns, showdowns),
                ["BET3"] = Percent(threeBets, threeBetChances),
                ["CBET"] = Percent(cbets, cbetChances),
            }.ToString(Formatting.None);
        }

        static bool IsVoluntary(HandAction a) => a.Action == "Call" || a.Action == "Bet" || a.Action == "Raise" || a.Action == "All-In";

        static double Percent(int part, int whole) => whole == 0 ? 0 : Math.Round(100.0 * part / whole, 2);

        /// <summary>The hands from the first day to the last, both "MM/dd/yyyy" and counted whole; all when a day is missing.</summary>
        static List<(HandRecord Hand, HandPlayer Me)> InPeriod(List<(HandRecord Hand, HandPlayer Me)> hands, string from, string to)
        {
            bool hasFrom = DateTime.TryParseExact(from ?? "", "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime start);
            bool hasTo = DateTime.TryParseExact(to ?? "", "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime end);
            return hands.Where(x => (!hasFrom || x.Hand.DateUtc.Date >= start) && (!hasTo || x.Hand.DateUtc.Date <= end)).ToList();
        }
    }
}
