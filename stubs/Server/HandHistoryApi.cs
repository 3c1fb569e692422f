// Stand-in server, the hand history of the web API, from the hands the dealer recorded
// (ServerState.Hands). GetHandDetailsData: HandHistoryFilter {HandId, GameId} →
// {"ObjGamestatus":[stage…]}, one stage per street played and one for the result, as the app's
// HandHistoryDetails reads it:
//   GameStatus   "0" pre-flop, "1" flop, "2" turn, "3" river, "4" result
//   ActionValues the board cards after the street, comma-separated card numbers ("" pre-flop)
//   ActionAmount the pot after the street (the result: the pots added up)
//   TransDate    the hand's date, "yyyy-MM-dd HH:mm:ss" UTC
//   GHH          the street's actions: Userid ("" for a stand-in seat), Nickname, PlayerPosition
//                ("D", "SB", "BB" or the seat number), PlayerCurrentCredit (stack after the action),
//                ActionType, ActionAmount; the result lists each winner with ActionType "Winner".
// An unknown hand, or one of another game, gives an empty list. GetTourneyHandDetailsData
// {HandId, GameId, TournamentId} answers the same from the same records.
//   GetVisualizerHandList {UserEmail, FromDate, ToDate ("yyyy-MM-dd", both days included),
//   GameId ("0" all), HandResult ("W" won, "L" lost, "A" all)} answers the player's hands, newest
//   first: { "HandList": [ { "HandID", "GameID", "tableid", "TableName", "Maxplayers",
//   "IsAnonymous", "WinnerName", "PotValue", "WinnerCards": the winner's cards "c c", "Date" } ] }
//   (HandVisualizerDataList).
//   GetVisualizerHandData {HandId} answers the whole record (HandRecord below, as JSON) that the
//   replayer turns into the table's lines.
//   GetGameList answers the game types of the tables: { "ObjGameListDetails": [ {GameID, GameName} ] }.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public static class HandHistoryApi
    {
        static readonly string[] Streets = { "PREFLOP", "FLOP", "TURN", "RIVER" };

        /// <summary>Call with state.Sync held.</summary>
        public static string GetHandDetailsData(ServerState state, JObject r)
        {
            long handId = (long?)r["HandId"] ?? 0;
            int gameId = (int?)r["GameId"] ?? 0;
            var stages = new JArray();
            HandRecord h = state.Hands.FirstOrDefault(x => x.HandNumber == handId && (gameId == 0 || x.GameID == gameId));
            if (h != null)
            {
                string date = h.DateUtc.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                decimal pot = 0;
                for (int s = 0; s < Streets.Length; s++)
                {
                    var actions = h.Actions.Where(a => a.Street == Streets[s]).ToList();
                    int boardCards = s == 0 ? 0 : s + 2;
                    if (s > 0 && h.Board.Count < boardCards) break;
                    var ghh = new JArray();
                    foreach (HandAction a in actions)
                        ghh.Add(Row(h, a.Seat, a.Name, a.Stack, a.Action, a.Amount));
                    // The pot after the street: what each put in on it is the largest bet they made there.
                    pot += actions.GroupBy(a => a.Seat).Sum(g => g.Max(a => a.Amount));
                    stages.Add(Stage(s.ToString(CultureInfo.InvariantCulture), string.Join(",", h.Board.Take(boardCards)), pot, date, ghh));
                }
                var winners = new JArray();
                foreach (PotRecord p in h.Pots)
                {
                    for (int i = 0; i < p.Winners.Count; i++)
                    {
                        HandPlayer w = h.Players.First(x => x.Seat == p.Winners[i]);
                        winners.Add(Row(h, w.Seat, w.Name, p.Stacks[i], "Winner", p.Shares[i]));
                    }
                }
                stages.Add(Stage("4", string.Join(",", h.Board), h.Pots.Sum(p => p.Amount), date, winners));
            }
            return new JObject { ["ObjGamestatus"] = stages }.ToString(Formatting.None);
        }

        static JObject Stage(string status, string board, decimal amount, string date, JArray ghh) => new JObject
        {
            ["GameStatus"] = status,
            ["ActionValues"] = board,
            ["ActionAmount"] = amount,
            ["TransDate"] = date,
            ["GHH"] = ghh,
        };

        static JObject Row(HandRecord h, int seat, string name, decimal stack, string action, decimal amount)
        {
            HandPlayer p = h.Players.FirstOrDefault(x => x.Seat == seat);
            return new JObject
            {
                ["Userid"] = p != null ? p.UserId : "",
                ["Nickname"] = name,
                ["PlayerPosition"] = Position(h, seat),
                ["PlayerCurrentCredit"] = stack,
                ["ActionType"] = action,
                ["ActionAmount"] = amount,
            };
        }

        static string Position(HandRecord h, int seat)
        {
            if (seat == h.DealerSeat) return "D";
            HandAction blind = h.Actions.FirstOrDefault(a => a.Seat == seat && (a.Action == "SB" || a.Action == "BB"));
            return blind != null ? blind.Action : seat.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>The answer of a hand-history function, or null when the function is not one. Call with state.Sync held.</summary>
        public static string Call(ServerState state, string function, JObject r)
        {
            Seed(state);
            switch (function)
            {
                case "GetTourneyHandDetailsData": return GetHandDetailsData(state, r);
                case "GetVisualizerHandList": return HandList(state, r);
                case "GetVisualizerHandData": return HandData(state, r);
                case "GetGameList": return GameList(state);
                default: return null;
            }
        }

        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<ServerState, object> Seeded = new System.Runtime.CompilerServices.ConditionalWeakTable<ServerState, object>();

        /// <summary>The seed's hands go into the state once; a seed hand without a date is dated minutes before the server started, in order.</summary>
        static void Seed(ServerState state)
        {
            if (Seeded.TryGetValue(state, out _)) return;
            Seeded.Add(state, new object());
            List<HandRecord> seed = state.Data.HandHistory ?? new List<HandRecord>();
            for (int i = 0; i < seed.Count; i++)
            {
                if (seed[i].DateUtc == default) seed[i].DateUtc = state.LoadedUtc.AddMinutes(i - seed.Count);
                state.Hands.Insert(i, seed[i]);
            }
        }

        static HandRecord Find(ServerState state, JObject r)
        {
            long hand = (long?)r["HandId"] ?? -1;
            int game = (int?)r["GameId"] ?? 0;
            return state.Hands.LastOrDefault(h => h.HandNumber == hand && (game == 0 || h.GameID == game));
        }

        static string HandList(ServerState state, JObject r)
        {
            string email = (string)r["UserEmail"] ?? "";
            DateTime from = Day((string)r["FromDate"], DateTime.MinValue);
            DateTime to = Day((string)r["ToDate"], DateTime.MaxValue.Date);
            int game = int.TryParse((string)r["GameId"], NumberStyles.Integer, CultureInfo.InvariantCulture, out int g) ? g : 0;
            string result = ((string)r["HandResult"] ?? "A").ToUpperInvariant();
            var list = new JArray();
            foreach (HandRecord h in state.Hands.AsEnumerable().Reverse())
            {
                HandPlayer me = h.Players.FirstOrDefault(p => string.Equals(p.Email, email, StringComparison.OrdinalIgnoreCase));
                if (me == null) continue;
                if (h.DateUtc.Date < from || h.DateUtc.Date > to) continue;
                if (game != 0 && h.GameID != game) continue;
                if (result == "W" && me.Won <= 0) continue;
                if (result == "L" && me.Won > 0) continue;
                PotRecord main = h.Pots.FirstOrDefault(x => !x.SecondBoard);
                HandPlayer winner = main != null && main.Winners.Count > 0 ? h.Players.FirstOrDefault(p => p.Seat == main.Winners[0]) : null;
                RingTable t = state.Tables.FirstOrDefault(x => x.TableId == h.TableId);
                list.Add(new JObject
                {
                    ["HandID"] = h.HandNumber.ToString(CultureInfo.InvariantCulture),
                    ["GameID"] = h.GameID.ToString(CultureInfo.InvariantCulture),
                    ["tableid"] = h.TableId,
                    ["TableName"] = h.TableName,
                    ["Maxplayers"] = (t != null ? t.MaxPlayers : 9).ToString(CultureInfo.InvariantCulture),
                    ["IsAnonymous"] = t != null && t.Anonymous,
                    ["WinnerName"] = winner != null ? winner.Name : "",
                    ["PotValue"] = h.Pots.Sum(x => x.Amount),
                    ["WinnerCards"] = winner != null && winner.Cards != null ? string.Join(" ", winner.Cards) : "",
                    ["Date"] = h.DateUtc.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)
                });
            }
            return new JObject { ["Status"] = "Success", ["HandList"] = list }.ToString(Formatting.None);
        }

        static DateTime Day(string text, DateTime fallback) =>
            DateTime.TryParseExact(text ?? "", "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime d) ? d : fallback;

        static string HandData(ServerState state, JObject r)
        {
            HandRecord h = Find(state, r);
            if (h == null) return new JObject { ["Status"] = "Failed", ["Message"] = "No Hand found!!" }.ToString(Formatting.None);
            JObject o = JObject.FromObject(h);
            // The stack each sat down with: before the first thing the player did.
            foreach (JObject p in o["Players"])
            {
                HandAction first = h.Actions.FirstOrDefault(a => a.Seat == (int)p["Seat"]);
                p["StartStack"] = first != null ? first.Stack + first.Amount : (decimal)p["Committed"];
            }
            RingTable t = state.Tables.FirstOrDefault(x => x.TableId == h.TableId);
            o["MaxPlayers"] = t != null ? t.MaxPlayers : 9;
            o["Status"] = "Success";
            return o.ToString(Formatting.None);
        }

        static string GameList(ServerState state)
        {
            var list = new JArray { new JObject { ["GameID"] = "0", ["GameName"] = "All Games" } };
            foreach (int id in state.Tables.Select(t => t.GameID).Distinct().OrderBy(x => x))
                list.Add(new JObject { ["GameID"] = id.ToString(CultureInfo.InvariantCulture), ["GameName"] = WebApi.GameNameOf(id) });
            return new JObject { ["Status"] = "Success", ["ObjGameListDetails"] = list }.ToString(Formatting.None);
        }
    }
}
