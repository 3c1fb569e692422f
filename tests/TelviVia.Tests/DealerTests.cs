using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using StandInServer;
using TelviVia.Host;
using TelviVia.UtilityClasses;
using TelviVia.ViewModels.GameTables;
using TelviVia.Views.Lobby;
using Xamarin.Forms;
using Xunit;

namespace TelviVia.Tests
{
    /// <summary>
    /// The stand-in server's dealer, played through a GameTablesViewModel over its own socket (as
    /// GameTableTests does) at the play-money table Lisbon (202: three stand-in seats, blinds 100/200).
    /// </summary>
    public class DealerTests : IDisposable
    {
        const string Me = "play@telvivia.test";

        public DealerTests()
        {
            TableServer.BotDelayMs = 30;
            TableServer.HandPauseMs = 300;
        }

        public void Dispose()
        {
            TableServer.BotDelayMs = 300;
            TableServer.HandPauseMs = 1500;
        }

        /// <summary>The lines the view model hands on, in the order it processed them.</summary>
        class Seen
        {
            readonly List<string[]> lines = new List<string[]>();
            public void Add(string[] f) { lock (lines) lines.Add(f); }
            public List<string[]> All(string name) { lock (lines) return lines.Where(f => f[0] == name).ToList(); }
        }

        private static void LogInPlayMoney()
        {
            SettingsImplementationChanges.IsRememberMe = false;
            SettingsImplementationChanges.App_Id = string.Empty;
            AppHarness.Start();
            AppHarness.Run("type txtEmail " + Me, "type txtPassword secret2", "tap btnLogin");
            AppHarness.WaitFor(() => Application.Current.MainPage is NavigationPage nav && nav.CurrentPage is MainTabPage);
        }

        private static GameTablesViewModel OpenLisbon(Seen seen, Action<string[]> onMove)
        {
            return OpenTable(new Models.Table
            {
                tableid = "202", GameID = "1", MoneyType = "P", Blinds = "100/200", StakeAmt = "100/200", StakeType = "NL",
                Maxplayers = "6", WaitingPlrs = "0", Min_Limit = "4000", Max_Limit = "20000", GameSpeed = "Turbo",
                RPercent = "0", MRake = "0", TableName = "Lisbon", ShowGameType = "NLH"
            }, seen, onMove);
        }

        private static GameTablesViewModel OpenTable(Models.Table row, Seen seen, Action<string[]> onMove)
        {
            return AppHarness.OnUi(() =>
            {
                var vm = new GameTablesViewModel(row);
                vm.SetAllPlayerAction = (cmd, args) => { };
                vm.OpenPlayerSeatControlAction = () => { };
                vm.SetPlayerSeatControlAction = () => { };
                vm.IsTourneyWatcher = watcher => { };
                vm.SetClearTableAction = () => { };
                vm.SetClearTableActionWithAnimation = () => { };
                vm.SetPlayerChipsAction = (seat, chips) => { };
                vm.SetTableRoundAction = (round, c1, c2, c3) => seen.Add(new[] { "ROUND" + round, c1.ToString(), c2.ToString(), c3.ToString() });
                vm.SetPlayerCardsAnimationAction = f => seen.Add(f);
                vm.UpdateGameTable += e => Task.CompletedTask;
                vm.UpdateGameTableAllCommands += e => { seen.Add(e.objCommandDetails); return Task.CompletedTask; };
                vm.UpdateGameTablePlayerCommands += e => { if (e.command == "SETDETAILS") seen.Add(e.objCommandDetails); return Task.CompletedTask; };
                vm.UpdateGameTableMove += e => { onMove(e.objCommandDetails); return Task.CompletedTask; };
                vm.SetAnimationDuration(false);
                return vm;
            });
        }

        private static void Send(GameTablesViewModel vm, params string[] fields) =>
            vm.objAsyncSocketClient.SendCommand.Execute(string.Join("\t", fields) + "\n");

        private static List<HandRecord> Hands(string tableId)
        {
            lock (HostApp.Server.State.Sync) return HostApp.Server.State.Hands.Where(h => h.TableId == tableId).ToList();
        }

        /// <summary>
        /// Two players all in for different amounts (4000 and 6000) with the stand-ins calling: a
        /// main pot all can win and a side pot the short stack cannot; each goes to the best hand
        /// among its own players, and the WINNER lines give out every chip put in.
        /// </summary>
        [Fact]
        public void AllInsMakeASidePotWithItsOwnWinner()
        {
            LogInPlayMoney();
            const string other = "real@telvivia.test";
            lock (HostApp.Server.State.Sync) HostApp.Server.State.FindAccount(other).PlayChips += 6000;
            var seen = new Seen();
            var moves = new System.Collections.Concurrent.ConcurrentQueue<string[]>();
            GameTablesViewModel vm = OpenLisbon(seen, f => moves.Enqueue(f));
            AppHarness.WaitFor(() => vm.MySeatNo == -1 && seen.All("PLAYERS").Count >= 3);

            // The second player over a plain socket, going all in in a hand both are dealt into.
            using var client = new TcpClient("127.0.0.1", HostApp.Server.TcpPort);
            var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
            var reader = new StreamReader(client.GetStream());
            var bothIn = new HashSet<string>();
            var otherThread = new Thread(() =>
            {
                try
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string[] f = line.Split('\t');
                        if (f[0] == "PLAYERCARDS" && f.Any(x => x.StartsWith("4&")) && f.Any(x => x.StartsWith("5&"))) lock (bothIn) bothIn.Add(f[1]);
                        if (f[0] == "MOVE" && f[1] == "4")
                        {
                            bool all; lock (bothIn) all = bothIn.Contains(f[7]);
                            writer.WriteLine(string.Join("\t", all ? "ALLIN" : "FOLD", other, "202", "0"));
                        }
                    }
                }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true };
            otherThread.Start();
            writer.WriteLine("JOINTBL\t" + other + "\t1\t202\tP\tNL\t6\t127.0.0.1\t1001");
            writer.WriteLine("LOGIN\t" + other + "\t4\t1\t202\t6000\tP\t100\t200\t4000");
            Send(vm, "LOGIN", Me, "5", "1", "202", "4000", "P", "100", "200", "4000");
            AppHarness.WaitFor(() => vm.MySeatNo == 5);

            HandRecord hand = null;
            long firstHand = Hands("202").Select(h => h.HandNumber).DefaultIfEmpty(0).Max();
            WaitUntil(() =>
            {
                while (moves.TryDequeue(out string[] m))
                {
                    bool all = seen.All("PLAYERCARDS").Any(f => f[1] == m[7] && f.Any(x => x.StartsWith("4&")));
                    Send(vm, all ? "ALLIN" : "FOLD", Me, "202", "0");
                }
                hand = Hands("202").FirstOrDefault(h => h.HandNumber > firstHand && h.Actions.Count(a => a.Action == "All-In" && a.Seat >= 4) == 2);
                return hand != null;
            });
            // Both leave; the view model has handed on every line of the hand once it sees its LOGOUT.
            writer.WriteLine("LOGGEDOUTPLAYER\t1\t202\t" + other + "\t4");
            vm.isCloseApplication = true;
            Send(vm, "LOGGEDOUTPLAYER", "1", "202", Me, "5");
            WaitUntil(() => vm.MySeatNo == -1);

            List<string[]> winners = seen.All("WINNER").Where(w => w[8] == hand.HandNumber.ToString()).ToList();
            Assert.Contains(seen.All("SIDEPOT"), f => f[1] == "1");
            Assert.Equal(new[] { "0", "1" }, winners.Select(w => w[2]));
            Assert.NotEqual("5", winners[1][3]);
            Assert.Equal(hand.Players.Sum(p => p.Committed), winners.Sum(w => decimal.Parse(w[5])));
            Assert.Equal(4000 * hand.Players.Count, hand.Pots[0].Amount);
            Assert.Equal(2000 * (hand.Players.Count - 1), hand.Pots[1].Amount);
            // Each pot's winner holds the best hand among the players who may win it.
            foreach (PotRecord pot in hand.Pots)
            {
                long Score(HandPlayer p) => HandRanking.Best(p.Cards, hand.Board, false, out _);
                IEnumerable<HandPlayer> eligible = hand.Players.Where(p => pot.PotId == 0 || p.Seat != 5);
                Assert.Equal(eligible.Max(Score), Score(hand.Players.Single(p => p.Seat == pot.Winners[0])));
            }
            WaitForLastHand("202");
        }

        /// <summary>
        /// At a run-it-twice table (Prague, 206: Omaha six cards, one stand-in seat) the player all
        /// in is offered to run it twice; accepting deals a second board and each board wins half.
        /// </summary>
        [Fact]
        public void AcceptedRunItTwiceDealsTwoBoards()
        {
            LogInPlayMoney();
            lock (HostApp.Server.State.Sync) HostApp.Server.State.FindAccount(Me).PlayChips += 8000;
            var seen = new Seen();
            var moves = new System.Collections.Concurrent.ConcurrentQueue<string[]>();
            var row = new Models.Table
            {
                tableid = "206", GameID = "24", MoneyType = "P", Blinds = "200/400", StakeAmt = "200/400", StakeType = "PL",
                Maxplayers = "6", WaitingPlrs = "0", Min_Limit = "8000", Max_Limit = "40000", GameSpeed = "Turbo",
                RPercent = "0", MRake = "0", TableName = "Prague", ShowGameType = "PLO6"
            };
            GameTablesViewModel vm = OpenTable(row, seen, f => moves.Enqueue(f));
            var rit = new List<int>();
            vm.SetRITTableRoundAction = (round, c1, c2, c3) => { lock (rit) rit.Add(round); };
            AppHarness.WaitFor(() => vm.MySeatNo == -1 && seen.All("PLAYERS").Count >= 1);
            long firstHand = Hands("206").Select(h => h.HandNumber).DefaultIfEmpty(0).Max();
            Send(vm, "LOGIN", Me, "3", "24", "206", "8000", "P", "200", "400", "8000");
            AppHarness.WaitFor(() => vm.MySeatNo == 3);

            HandRecord hand = null;
            bool accepted = false;
            WaitUntil(() =>
            {
                while (moves.TryDequeue(out string[] m)) Send(vm, "ALLIN", Me, "206", "0");
                if (!accepted && seen.All("RUNITTWICEALLOW").Count > 0)
                {
                    accepted = true;
                    Send(vm, "RUNITTWICEACCEPT");
                }
                hand = Hands("206").FirstOrDefault(h => h.HandNumber > firstHand && h.Board2 != null);
                return hand != null;
            });
            Assert.Equal(5, hand.Board2.Count);
            Assert.Equal(hand.Board.Take(4), hand.Board2.Take(4));
            Assert.Equal(6, hand.Players[0].Cards.Count);
            Assert.Equal(2, hand.Pots.Count);
            Assert.Equal(hand.Players.Sum(p => p.Committed), hand.Pots.Sum(p => p.Amount));
            AppHarness.WaitFor(() => { lock (rit) return rit.Contains(3); });

            vm.isCloseApplication = true;
            Send(vm, "LOGGEDOUTPLAYER", "24", "206", Me, "3");
            WaitUntil(() => vm.MySeatNo == -1);
            WaitForLastHand("206");
        }

        private static int Card(string text)
        {
            int rank = "23456789TJQKA".IndexOf(text[0]);
            int suit = "cdhs".IndexOf(text[1]);
            return suit * 13 + rank;
        }

        private static long Score(string cards) => HandRanking.Score5(cards.Split(' ').Select(Card).ToList());

        private static long Best(string hole, string board, bool omaha) =>
            HandRanking.Best(hole.Split(' ').Select(Card).ToList(), board.Split(' ').Select(Card).ToList(), omaha, out _);

        [Fact]
        public void FlushBeatsStraightAndTheWheelIsTheLowestStraight()
        {
            Assert.True(Score("2h 7h 9h Jh Kh") > Score("9c Td Jh Qs Kc"));
            Assert.Equal("Straight", HandRanking.Name(Score("Ac 2d 3h 4s 5c")));
            Assert.True(Score("Ac 2d 3h 4s 5c") < Score("2c 3d 4h 5s 6c"));
            Assert.True(Score("Ac 2d 3h 4s 5c") > Score("Ac Ad Ah 4s 5c"));
            Assert.Equal("Straight Flush", HandRanking.Name(Score("Ah 2h 3h 4h 5h")));
        }

        [Fact]
        public void KickersDecideEqualPairsAndTwoPairs()
        {
            Assert.True(Score("Ac Ad Kh 4s 3c") > Score("Ah As Qh Js Tc"));
            Assert.True(Score("Kc Kd 4h 4s Ac") > Score("Kh Ks 4c 4d Qc"));
            Assert.Equal(Score("Ac Ad Kh 4s 3c"), Score("Ah As Kc 4d 3h"));
            // Best of seven keeps the higher kicker.
            Assert.Equal(Score("Ac Ad Kh Qs 9c"), Best("Ac Kh", "Ad Qs 9c 4d 2h", false));
        }

        [Fact]
        public void OmahaUsesExactlyTwoHoleCards()
        {
            // Four hearts on the board and one in the hand: a royal flush in Texas, nothing in Omaha;
            // two hearts in the Omaha hand make the flush.
            Assert.Equal("Straight Flush", HandRanking.Name(Best("Th 3c", "Ah Kh Qh Jh 2c", false)));
            Assert.Equal("High Card", HandRanking.Name(Best("Th 3c 4d 6s", "Ah Kh Qh Jh 2c", true)));
            Assert.Equal("Flush", HandRanking.Name(Best("Th 8h 4d 6s", "Ah Kh Qh Jh 2c", true)));
            // Quads on the board count only as three of them in Omaha.
            Assert.Equal("Full House", HandRanking.Name(Best("Kc Kd 3c 4d", "9c 9d 9h 9s 2c", true)));
        }

        private static decimal Balance(string email)
        {
            lock (HostApp.Server.State.Sync) return HostApp.Server.State.FindAccount(email).PlayChips;
        }

        /// <summary>With no player left the dealer stops after the hand in play: wait until no hand is added for a while.</summary>
        private static void WaitForLastHand(string tableId)
        {
            int count = -1;
            Stopwatch still = Stopwatch.StartNew();
            while (still.ElapsedMilliseconds < 2000)
            {
                Thread.Sleep(100);
                int now = Hands(tableId).Count;
                if (now != count) still.Restart();
                count = now;
            }
        }

        private static void WaitUntil(Func<bool> condition, int timeoutMs = 60000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < timeoutMs, "timed out waiting");
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// A seated player is dealt hands: button, blinds, the own two cards face up and the
        /// others' backs; the player's CALL, BET, CHECK and FOLD are applied (stand-in seats check
        /// or call), a hand goes street by street to showdown, and its WINNER lines share out
        /// exactly the pot; the stack after the hands is the buy-in plus the player's results.
        /// </summary>
        [Fact]
        public void HandIsDealtPlayedAndSettled()
        {
            LogInPlayMoney();
            var seen = new Seen();
            var moves = new System.Collections.Concurrent.ConcurrentQueue<string[]>();
            GameTablesViewModel vm = OpenLisbon(seen, f => moves.Enqueue(f));
            AppHarness.WaitFor(() => vm.MySeatNo == -1 && seen.All("PLAYERS").Count >= 3);
            long firstHand = Hands("202").Select(h => h.HandNumber).DefaultIfEmpty(0).Max();
            decimal before = Balance(Me);
            Send(vm, "LOGIN", Me, "5", "1", "202", "4000", "P", "100", "200", "4000");
            AppHarness.WaitFor(() => vm.MySeatNo == 5);

            bool called = false, checkedAfterBet = false, folded = false;
            string betHand = null;
            WaitUntil(() =>
            {
                while (moves.TryDequeue(out string[] m))
                {
                    Assert.Equal("5", m[1]);
                    string buttons = m[2], hand = m[7];
                    string[] amounts = m[16].Split(',');
                    if (buttons.Contains("L")) { Send(vm, "CALL", Me, "202", amounts[0]); called = true; }
                    else if (betHand == null && buttons == "F,K,B") { Send(vm, "BET", Me, "202", amounts[0]); betHand = hand; }
                    else if (betHand == null || betHand == hand) { Send(vm, "CHECK", Me, "202", "0"); checkedAfterBet |= betHand == hand; }
                    else { Send(vm, "FOLD", Me, "202", "0"); folded = true; }
                }
                return called && checkedAfterBet && folded && seen.All("WINNER").Any(w => w[8] == betHand)
                    && Hands("202").Any(h => h.Actions.Any(a => a.Seat == 5 && a.Action == "Fold") && h.Pots.Count > 0);
            });

            // Dealt: the own cards face up, the stand-ins' face down.
            string[] dealt = seen.All("PLAYERCARDS").First(f => f[1] == betHand);
            string[] mine = dealt.First(x => x.StartsWith("5&")).Split('&');
            Assert.All(mine.Skip(1), c => Assert.InRange(int.Parse(c), 0, 51));
            Assert.All(dealt.Skip(2).Where(x => !x.StartsWith("5&")), x => Assert.Equal(new[] { "-2", "-2" }, x.Split('&').Skip(1)));
            Assert.NotEmpty(seen.All("DEALERBTN"));
            Assert.Contains(seen.All("POSTBIGBLIND"), f => f[2] == "200");

            HandRecord shown = Hands("202").Single(h => h.HandNumber.ToString() == betHand);
            Assert.Equal(mine.Skip(1).Select(int.Parse), shown.Players.Single(p => p.Seat == 5).Cards);
            Assert.Equal(5, shown.Board.Count);
            Assert.Contains(shown.Actions, a => a.Seat == 5 && a.Action == "Bet" && a.Street == "FLOP");
            Assert.Contains(shown.Actions, a => a.Seat == 5 && a.Action == "Check" && a.Street != "PREFLOP");
            decimal won = seen.All("WINNER").Where(w => w[8] == betHand).Sum(w => decimal.Parse(w[5]));
            Assert.Equal(shown.Players.Sum(p => p.Committed), won);
            Assert.Equal(0, shown.Players.Sum(p => p.Net));

            // The hand's history over the web API: a stage a street, with its board and actions, and the result.
            var details = Newtonsoft.Json.Linq.JObject.Parse(WebCall.DataService.GetDataFromService("GetHandDetailsData",
                "{\"HandId\":" + betHand + ",\"GameId\":1}").GetAwaiter().GetResult());
            var stages = (Newtonsoft.Json.Linq.JArray)details["ObjGamestatus"];
            Assert.Equal(new[] { "0", "1", "2", "3", "4" }, stages.Select(x => (string)x["GameStatus"]));
            Assert.Equal(string.Join(",", shown.Board), (string)stages[3]["ActionValues"]);
            Assert.Contains(stages[1]["GHH"], g => (string)g["Userid"] == "1002" && (string)g["ActionType"] == "Bet");
            Assert.Equal(won, (decimal)stages[4]["ActionAmount"]);

            // The stack given back on leaving is the buy-in plus the results of the hands played.
            vm.isCloseApplication = true;
            Send(vm, "LOGGEDOUTPLAYER", "1", "202", Me, "5");
            WaitUntil(() => vm.MySeatNo == -1);
            WaitForLastHand("202");
            List<HandRecord> played = Hands("202").Where(h => h.HandNumber > firstHand).ToList();
            Assert.Contains(played, h => h.Actions.Any(a => a.Seat == 5 && a.Action == "Call"));
            decimal net = played.SelectMany(h => h.Players).Where(p => p.Email == Me).Sum(p => p.Net);
            Assert.Equal(before + net, Balance(Me));
        }
    }
}
