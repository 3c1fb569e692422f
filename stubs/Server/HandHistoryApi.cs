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
// An unknown hand, or one of another game, gives an empty list.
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
    }
}
