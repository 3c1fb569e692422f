// Stand-in server for the hand history and the hand replayer, written for this project. Every
// answer is computed from the finished hands kept in the server state (ServerState.Hands, which
// the dealer fills; HandHistoryApi.Record adds one).
//
// The recorded hand, as the app reads it:
//   GetHandDetailsData {HandId, GameId} and GetTourneyHandDetailsData {HandId, GameId, TournamentId}
//   answer HandHistoryDetails (POPUPPAGES/HandHistoryDetails.cs):
//     { "ObjGamestatus": [ one entry a stage reached, in order:
//         { "GameStatus": "0" pre-flop | "1" flop | "2" turn | "3" river | "4" result,
//           "ActionValues": "" on the pre-flop; the board so far as card numbers "c,c,c[,c[,c]]"
//                           (0..51, suit * 13 + rank) on flop, turn and river; the winning hand's
//                           name on the result ("" when all but one folded),
//           "ActionAmount": the pot at the stage's end,
//           "TransDate": the hand's date "yyyy-MM-dd HH:mm:ss" (UTC),
//           "GHH": [ one entry an action of the stage (on the result: one a player):
//               { "Userid", "Nickname", "PlayerPosition": the seat ("D"/"SB"/"BB" for the button
//                 and the blinds), "PlayerCurrentCredit": the stack after it, "ActionType": SB, BB,
//                 Fold, Check, Call, Bet, Raise, All-In (on the result W won / L lost),
//                 "ActionAmount": the bet on the street after it (on the result: the net) } ] } ] }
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
        static readonly string[] StreetNames = { "PREFLOP", "FLOP", "TURN", "RIVER" };

        /// <summary>Keeps a finished hand in the server state (the dealer calls it).</summary>
        public static void Record(ServerState state, HandRecord record)
        {
            lock (state.Sync) state.Hands.Add(record);
        }

        /// <summary>The answer of a hand-history function, or null when the function is not one. Call with state.Sync held.</summary>
        public static string Call(ServerState state, string function, JObject r)
        {
            Seed(state);
            switch (function)
            {
                case "GetHandDetailsData":
                case "GetTourneyHandDetailsData": return HandDetails(state, r);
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

        static string HandDetails(ServerState state, JObject r)
        {
            HandRecord h = Find(state, r);
            var stages = new JArray();
            if (h != null)
            {
                string date = h.DateUtc.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                var start = h.Players.ToDictionary(p => p.Seat, p => StartStack(p));
                var current = new Dictionary<int, decimal>(start);
                decimal pot = 0;
                for (int s = 0; s < StreetNames.Length; s++)
                {
                    var acts = h.Actions.Where(a => a.Street == StreetNames[s]).ToList();
                    int boardCount = s == 0 ? 0 : s + 2;
                    if (s > 0 && (h.Board.Count < boardCount)) break;
                    var ghh = new JArray();
                    var betOnStreet = new Dictionary<int, decimal>();
                    foreach (HandAction a in acts)
                    {
                        betOnStreet.TryGetValue(a.Seat, out decimal before);
                        decimal after = a.Action == "Fold" || a.Action == "Check" ? before : a.Amount;
                        current[a.Seat] -= after - before;
                        pot += after - before;
                        betOnStreet[a.Seat] = after;
                        HandPlayer p = h.Players.FirstOrDefault(x => x.Seat == a.Seat);
                        ghh.Add(PlayerLine(state, h, p, a.Seat, a.Name, current[a.Seat], a.Action, after));
                    }
                    stages.Add(new JObject
                    {
                        ["GameStatus"] = s.ToString(CultureInfo.InvariantCulture),
                        ["ActionValues"] = s == 0 ? "" : string.Join(",", h.Board.Take(boardCount).Select(c => c.ToString(CultureInfo.InvariantCulture))),
                        ["ActionAmount"] = pot,
                        ["TransDate"] = date,
                        ["GHH"] = ghh
                    });
                }
                var result = new JArray();
                foreach (HandPlayer p in h.Players)
                    result.Add(PlayerLine(state, h, p, p.Seat, p.Name, start[p.Seat] + p.Net, p.Won > 0 ? "W" : "L", p.Net));
                PotRecord main = h.Pots.FirstOrDefault(x => !x.SecondBoard);
                stages.Add(new JObject
                {
                    ["GameStatus"] = "4",
                    ["ActionValues"] = main?.HandName ?? "",
                    ["ActionAmount"] = h.Pots.Sum(x => x.Amount),
                    ["TransDate"] = date,
                    ["GHH"] = result
                });
            }
            return new JObject { ["Status"] = h != null ? "Success" : "Failed", ["ObjGamestatus"] = stages }.ToString(Formatting.None);
        }

        /// <summary>The stack a player sat down to the hand with (at least what the player put in, for a record without it).</summary>
        public static decimal StartStack(HandPlayer p) => Math.Max(p.StartStack, p.Committed);

        static JObject PlayerLine(ServerState state, HandRecord h, HandPlayer p, int seat, string name, decimal stack, string action, decimal amount)
        {
            Account a = p != null && !string.IsNullOrEmpty(p.Email) ? state.FindAccount(p.Email) : null;
            string position = seat == h.DealerSeat ? "D" : seat.ToString(CultureInfo.InvariantCulture);
            HandAction blind = h.Actions.FirstOrDefault(x => x.Seat == seat && (x.Action == "SB" || x.Action == "BB"));
            if (blind != null && seat != h.DealerSeat) position = blind.Action;
            return new JObject
            {
                ["Userid"] = a != null ? a.UserId : "",
                ["Nickname"] = a != null ? a.ScreenName : name ?? p?.Name ?? "",
                ["PlayerPosition"] = position,
                ["PlayerCurrentCredit"] = stack,
                ["ActionType"] = action,
                ["ActionAmount"] = amount
            };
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

    #region the hand record (the dealer's HandRecord, HandPlayer, HandAction, PotRecord; one copy after the merge, with HandPlayer.StartStack)
    /// <summary>A finished hand, for the hand history and the replayer.</summary>
    public class HandRecord
    {
        public long HandNumber;
        public string TableId, TableName, GameType, MoneyType;
        public int GameID, DealerSeat;
        public decimal SmallBlind, BigBlind;
        public DateTime DateUtc;
        public List<HandPlayer> Players = new List<HandPlayer>();
        public List<int> Board = new List<int>();
        /// <summary>The second board of a hand run twice, else null.</summary>
        public List<int> Board2;
        public List<HandAction> Actions = new List<HandAction>();
        public List<PotRecord> Pots = new List<PotRecord>();
    }

    public class HandPlayer
    {
        public int Seat;
        /// <summary>Email is empty for a stand-in seat.</summary>
        public string Name, Email;
        public List<int> Cards;
        public bool Shown;
        public decimal Committed, Won, Net;
        /// <summary>The stack the player sat down to the hand with.</summary>
        public decimal StartStack;
    }

    public class HandAction
    {
        /// <summary>PREFLOP, FLOP, TURN or RIVER.</summary>
        public string Street, Name, Action;
        public int Seat;
        /// <summary>The player's bet on the street after the action.</summary>
        public decimal Amount;
    }

    public class PotRecord
    {
        public int PotId;
        public decimal Amount;
        public bool SecondBoard;
        public string HandName;
        public List<int> Winners = new List<int>();
        public List<decimal> Shares = new List<decimal>();
    }
    #endregion
}
