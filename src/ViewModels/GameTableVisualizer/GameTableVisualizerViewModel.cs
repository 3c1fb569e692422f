/*
 * LoadViewModel fetches the recorded hand as JSON, fills the seat names and gets the whole list of
 * tab-separated lines from BuildHandCommands in one go; AddRound adds each street's pot and board
 * lines. CallCommandAsync then walks that list from CommandIndex, posting each line to the main
 * thread into the inherited MessageQueue and waiting SpeedDelay milliseconds between lines.
 * PlayCount works as a generation number shared by play, stop and LoadDefaults: bumping it makes
 * any play loop still running quit at its next check. Stop and LoadDefaults rewind CommandIndex to
 * zero, so the next play starts the hand over.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.GameTables;
using TelviVia.WebCall;
using Xamarin.Forms;

namespace TelviVia.ViewModels.GameTableVisualizer
{
    /// <summary>
    /// The hand replayer's view model: it turns a recorded hand (GetVisualizerHandData) into the
    /// lines a live table gets from the server (PLAYERS, STARTGAME, PLAYERCARDS, PLAYERSTATUS,
    /// VIEWCHIPS, POTAMT, ROUND1-3, ALLPLAYERCARDS, WINNER ...) and hands them one at a time,
    /// at the chosen speed, to the table view model's own command handling, which raises the
    /// table's events and actions. Play, pause, stop and replay move through those lines.
    /// </summary>
    public class GameTableVisualizerViewModel : GameTablesViewModel
    {
        #region Variables
        /// <summary>
        /// The pause between two lines at speed 0; each step of 2 faster halves it, slower doubles it.
        /// </summary>
        const int LineDelay = 700;
        /// <summary>
        /// Filled once per load by BuildHandCommands; CommandIndex is the next line to play.
        /// </summary>
        readonly List<string> HandCommands = new List<string>();
        int CommandIndex;
        /// <summary>
        /// Each play takes a new value; a loop whose value no longer matches stops.
        /// </summary>
        int PlayCount;
        string _PlayImageBackground = "Visualizer_Play.png";
        public int VisualizerSpeed { get; set; }
        public bool IsRunning { get; set; }
        public bool IsHandPaused { get; set; } = true;
        public string RunningLevelTime { get; set; }
        /// <summary>
        /// The seats of the hand by seat number (1-10): the player's name.
        /// </summary>
        public VisualizerSeat[] SeatArray { get; } = Enumerable.Range(0, 11).Select(x => new VisualizerSeat()).ToArray();
        #endregion

        /// <summary>
        /// LoadViewModel is not awaited, so the constructor returns before the hand has been
        /// fetched.
        /// </summary>
        public GameTableVisualizerViewModel(HandVisualizerDataList TableData) : base()
        {
            MySeatNo = -1;
            LoadViewModel(TableData);
        }

        public string PlayImageBackground
        {
            get { return _PlayImageBackground; }
            // Raises the change on every set, even when the value is unchanged.
            set { _PlayImageBackground = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Fetches the recorded hand and builds its lines; the replay starts from the first.
        /// </summary>
        public async Task LoadViewModel(HandVisualizerDataList TableData)
        {
            try
            {
                // Clears any earlier hand first, so loading twice never appends a second hand's
                // lines.
                LoadDefaults();
                tableid = TableData.tableid;
                TableName = TableData.TableName;
                GameID = TableData.GameID;
                Maxplayers = TableData.Maxplayers;
                IsAnonymous = TableData.IsAnonymous;
                TableNameId = string.Format("{0} [{1}]", TableName, tableid);
                var strResult = await WebServiceCall.GetDataFromAPI("GetVisualizerHandData", new HandHistoryFilter { HandId = Convert.ToInt32(TableData.HandID), GameId = Convert.ToInt32(TableData.GameID) });
                JObject objHand = JObject.Parse(strResult);
                HandNumber = (long)objHand["HandNumber"];
                Blinds = Num((decimal)objHand["SmallBlind"]) + "/" + Num((decimal)objHand["BigBlind"]);
                foreach (JToken objPlayer in objHand["Players"])
                {
                    // SeatArray has slots 0-10; a seat outside that range throws and ends the load
                    // in the catch below.
                    SeatArray[(int)objPlayer["Seat"]].Name = (string)objPlayer["Name"];
                }
                // BuildHandCommands returns a complete list or throws, so HandCommands ends up
                // either empty or holding the whole hand.
                HandCommands.AddRange(BuildHandCommands(objHand));
                OnPropertyChanged(nameof(HandNumber));
                OnPropertyChanged(nameof(Blinds));
                OnPropertyChanged(nameof(TableNameId));
            }
            catch (Exception ex)
            {
                // After a failure nothing is played, because HandCommands stays empty, and the
                // three property notifications above are skipped.
                ModCommon.TraceLog("Error GameTableVisualizerViewModel-LoadViewModel " + ex.Message);
            }
        }

        /// <summary>
        /// The table's lines of the hand, in the order they happened.
        /// </summary>
        List<string> BuildHandCommands(JObject h)
        {
            var lines = new List<string>();
            string table = tableid;
            string hand = Convert.ToString(h["HandNumber"], CultureInfo.InvariantCulture);
            int dealer = (int)h["DealerSeat"];
            var players = h["Players"].ToDictionary(p => (int)p["Seat"]);
            // The opening stack is the larger of StartStack and Committed, e.g. 50 and 80 gives
            // 80, so the stack never goes negative when the bets are subtracted.
            var stacks = players.ToDictionary(p => p.Key, p => Math.Max((decimal)p.Value["StartStack"], (decimal)p.Value["Committed"]));
            string Cards(JToken p) => string.Join(" ", p["Cards"].Select(c => (string)c));
            lines.Add("CLEARINSTANCE");
            lines.Add("THISHAND\t" + hand);
            foreach (var p in players)
            {
                // Fields: name, stack, seat, name again, dealer flag, an empty field,
                // space-separated cards, and "False".
                lines.Add(string.Join("\t", "PLAYERS", (string)p.Value["Name"], Num(stacks[p.Key]), N(p.Key), (string)p.Value["Name"], p.Key == dealer ? "True" : "False", "", Cards(p.Value), "False"));
            }
            lines.Add("DEALERBTN\t" + N(dealer));
            var actions = h["Actions"].ToList();
            // FirstOrDefault gives seat 0 when no such post is in the actions.
            int sbSeat = actions.Where(a => (string)a["Action"] == "SB").Select(a => (int)a["Seat"]).FirstOrDefault();
            int bbSeat = actions.Where(a => (string)a["Action"] == "BB").Select(a => (int)a["Seat"]).FirstOrDefault();
            lines.Add(string.Join("\t", "STARTGAME", table, hand, GameID, Num((decimal)h["SmallBlind"]), Num((decimal)h["BigBlind"]), N(dealer), N(sbSeat), N(bbSeat)));
            decimal pot = 0;
            var bets = new Dictionary<int, decimal>();
            string street = "PREFLOP";
            bool cardsDealt = false;
            var board = h["Board"].Select(c => (string)c).ToList();
            foreach (JToken a in actions)
            {
                string action = (string)a["Action"];
                int seat = (int)a["Seat"];
                if ((string)a["Street"] != street)
                {
                    street = (string)a["Street"];
                    // A change of Street first closes the previous street: its bets move into the
                    // pot and the new board cards are sent.
                    AddRound(lines, street, board, ref pot, bets, hand, table);
                }
                // Hole cards are sent only once, just before the first action that isn't a blind
                // post; each entry reads seat&card&card.
                if (!cardsDealt && action != "SB" && action != "BB")
                {
                    lines.Add("SHUFFLECARDS\t" + hand);
                    lines.Add("PLAYERCARDS\t" + hand + "\t" + string.Join("\t", players.Select(p => N(p.Key) + "&" + string.Join("&", p.Value["Cards"].Select(c => (string)c)))));
                    cardsDealt = true;
                }
                bets.TryGetValue(seat, out decimal before);
                // Amount is the seat's total on this street, not the increment: with 2 already
                // posted as BB, a raise to 6 gives after 6 and takes 4 from the stack. Fold and
                // Check leave the total unchanged.
                decimal after = action == "Fold" || action == "Check" ? before : (decimal)a["Amount"];
                stacks[seat] -= after - before;
                bets[seat] = after;
                if (action == "SB" || action == "BB")
                    lines.Add(string.Join("\t", action == "SB" ? "POSTSMALLBLIND" : "POSTBIGBLIND", (string)a["Name"], Num(after), table, N(dealer), N(seat)));
                lines.Add(string.Join("\t", "PLAYERSTATUS", N(seat), action));
                if (action == "Fold")
                    lines.Add(string.Join("\t", "REFOLD", table, N(seat)));
                lines.Add(string.Join("\t", "VIEWCHIPS", N(seat), Num(after)));
                lines.Add(string.Join("\t", "CREDIT", (string)a["Name"], N(seat), Num(stacks[seat])));
                // The pot shown is the closed pot plus every bet on the current street; the third
                // field is those street bets alone.
                lines.Add(string.Join("\t", "POTAMT", Num(pot + bets.Values.Sum()), hand, Num(bets.Values.Sum()), table, "0"));
            }
            // The board the betting did not reach (all in) comes before the showdown.
            foreach (string rest in new[] { "FLOP", "TURN", "RIVER" }.SkipWhile(s => s != street).Skip(1))
            {
                // Only streets after the last one reached are added, and only when the board has
                // enough cards: last street TURN with five board cards adds RIVER. When the last
                // street was PREFLOP or RIVER, nothing is added.
                if (board.Count >= (rest == "FLOP" ? 3 : rest == "TURN" ? 4 : 5))
                    AddRound(lines, rest, board, ref pot, bets, hand, table);
            }
            // The final street's bets join the pot before the pots are paid out.
            pot += bets.Values.Sum();
            bets.Clear();
            lines.Add("POTCHIP\t" + Num(pot));
            foreach (var p in players.Where(x => (bool)x.Value["Shown"]))
            {
                lines.Add(string.Join("\t", "PLAYERCARDSINGAME", N(p.Key), hand, Cards(p.Value)));
                lines.Add("ALLPLAYERCARDS\t" + N(p.Key) + "\t" + string.Join("\t", p.Value["Cards"].Select(c => (string)c)));
            }
            // Pots marked SecondBoard are left out of the payout lines.
            var pots = h["Pots"].Where(x => !(bool)x["SecondBoard"]).ToList();
            foreach (JToken objPot in pots)
            {
                var winners = objPot["Winners"].Select(w => (int)w).ToList();
                var shares = objPot["Shares"].Select(s => (decimal)s).ToList();
                for (int i = 0; i < winners.Count; i++)
                    stacks[winners[i]] += shares[i];
                int first = winners[0];
                // With more than one winner this reads potId:seats;, e.g. pot 1 split by seats 3
                // and 7 gives "1:3,7;"; with one winner it is empty.
                string split = winners.Count > 1 ? N((int)objPot["PotId"]) + ":" + string.Join(",", winners.Select(N)) + ";" : "";
                // A side pot move is sent only when the hand has more than one pot, naming the pot
                // and its first winner.
                if (pots.Count > 1)
                    lines.Add(string.Join("\t", "MOVESIDEPOT", N((int)objPot["PotId"]), N(first)));
                // The fifth field joins the hand name and the first winner's share with '#'; the
                // pot Amount is sent twice and the first winner's new stack comes after the table
                // id.
                lines.Add(string.Join("\t", "WINNER", (string)players[first]["Name"], N((int)objPot["PotId"]), N(first), (string)objPot["HandName"] + "#" + Num(shares[0]),
                    Num((decimal)objPot["Amount"]), Num((decimal)objPot["Amount"]), "", hand, table, Num(stacks[first]), N(pots.Count), split));
                foreach (int w in winners)
                    lines.Add(string.Join("\t", "CREDIT", (string)players[w]["Name"], N(w), Num(stacks[w])));
            }
            return lines;
        }

        /// <summary>
        /// Shared by street changes in the action loop and by the run-out after it: moves the
        /// street's bets into the pot, then shows the new board cards.
        /// </summary>
        void AddRound(List<string> lines, string street, List<string> board, ref decimal pot, Dictionary<int, decimal> bets, string hand, string table)
        {
            pot += bets.Values.Sum();
            bets.Clear();
            lines.Add("POTCHIP\t" + Num(pot));
            // The street-bet field is 0 because the bets were just cleared.
            lines.Add(string.Join("\t", "POTAMT", Num(pot), hand, "0", table, "0"));
            // Board cards are read by index: FLOP uses 0-2, TURN 3, RIVER 4; any other street name
            // adds only the pot lines.
            if (street == "FLOP")
                lines.Add(string.Join("\t", "ROUND1", board[0], board[1], board[2]));
            else if (street == "TURN")
                lines.Add("ROUND2\t" + board[3]);
            else if (street == "RIVER")
                lines.Add("ROUND3\t" + board[4]);
        }

        /// <summary>
        /// Invariant culture keeps numbers in the lines free of local separators.
        /// </summary>
        static string N(int n) => n.ToString(CultureInfo.InvariantCulture);
        /// <summary>
        /// Rounds to at most two decimals and drops trailing zeros: 12.50 gives "12.5" and 3.00
        /// gives "3".
        /// </summary>
        static string Num(decimal d) => d.ToString("0.##", CultureInfo.InvariantCulture);

        #region Play, pause, stop, replay
        /// <summary>
        /// Plays the lines from where the replay stands until the end, a pause or a stop.
        /// </summary>
        public async Task CallCommandAsync()
        {
            // Taking a new value here stops any earlier play loop at its next check.
            int play = ++PlayCount;
            try
            {
                IsHandPaused = false;
                while (play == PlayCount && !IsHandPaused && CommandIndex < HandCommands.Count)
                {
                    string command = HandCommands[CommandIndex++];
                    // Each line is queued and processed on the main thread; the loop only posts it
                    // and does not wait for it to finish.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        MessageQueue.Enqueue(command);
                        await ProcessAllCommands();
                    });
                    await Task.Delay(SpeedDelay());
                }
                // The running state and play image are reset only when this play is still current
                // and reached the end, not on pause or stop.
                if (play == PlayCount && CommandIndex >= HandCommands.Count)
                {
                    IsRunning = false;
                    PlayImageBackground = "Visualizer_Play.png";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTableVisualizerViewModel-CallCommandAsync " + ex.Message);
            }
        }

        int SpeedDelay()
        {
            // VisualizerSpeed / 2 is integer division: 0 and 1 give 700 ms, 2 gives 350, 4 gives
            // 233, -2 gives 1400 and -4 gives 2100.
            double factor = VisualizerSpeed >= 0 ? 1.0 / (1 + VisualizerSpeed / 2) : 1 - VisualizerSpeed / 2;
            return (int)(LineDelay * factor);
        }

        public void PauseVisualizer()
        {
            IsHandPaused = true;
        }

        /// <summary>
        /// Stops the replay and clears the table (as the table's CLEARTABLE does); play starts the
        /// hand again.
        /// </summary>
        public void StopVisualizer()
        {
            IsHandPaused = true;
            // Bumping PlayCount ends a running play loop even if it is in the middle of its delay.
            PlayCount++;
            CommandIndex = 0;
            // Lines already queued are dropped before CLEARTABLE, so the clear is not held up
            // behind them.
            MessageQueue.Clear();
            IsClearTableWithAnimation = false;
            IsAnimating = false;
            MessageQueue.Enqueue("CLEARTABLE");
            // ProcessAllCommands is not awaited; the clear runs on its own.
            ProcessAllCommands();
        }

        /// <summary>
        /// Plays the hand again from its start.
        /// </summary>
        public void ReplayVisualizer()
        {
            StopVisualizer();
            // Not awaited: the replay runs in the background after the stop has rewound to the
            // first line.
            CallCommandAsync();
        }

        /// <summary>
        /// Back to no hand: nothing to play, normal speed.
        /// </summary>
        public void LoadDefaults()
        {
            IsHandPaused = true;
            // Like a stop, this bumps PlayCount so a loop still playing the old hand quits.
            PlayCount++;
            CommandIndex = 0;
            HandCommands.Clear();
            MessageQueue.Clear();
            VisualizerSpeed = 0;
            // Seat names are emptied in place; the array and its seat objects are kept.
            foreach (var objSeat in SeatArray)
                objSeat.Name = "";
        }
        #endregion
    }

    /// <summary>
    /// A seat of the replayed hand.
    /// </summary>
    public class VisualizerSeat
    {
        public string Name { get; set; }
    }
}
