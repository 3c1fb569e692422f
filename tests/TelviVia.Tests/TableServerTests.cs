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
using TelviVia.ViewModels.CommanPages;
using TelviVia.ViewModels.GameTables;
using Xunit;

namespace TelviVia.Tests
{
    /// <summary>
    /// The stand-in server's table lines around the game (chat, emoji, top-up, sit out) and its
    /// tournament tables, through a GameTablesViewModel over its own socket as DealerTests does.
    /// </summary>
    public class TableServerTests : IDisposable
    {
        const string Me = "play@telvivia.test";

        public TableServerTests()
        {
            TableServer.BotDelayMs = 30;
            TableServer.HandPauseMs = 300;
            TableServer.RebuySeconds = 3;
        }

        public void Dispose()
        {
            TableServer.BotDelayMs = 300;
            TableServer.HandPauseMs = 1500;
            TableServer.RebuySeconds = 15;
        }

        /// <summary>The lines the view model hands on in order; a seat's are "@command", seat, fields.</summary>
        class Seen
        {
            readonly List<string[]> lines = new List<string[]>();
            public void Add(string[] f) { lock (lines) lines.Add(f); }
            public List<string[]> All(string name) { lock (lines) return lines.Where(f => f[0] == name).ToList(); }
            public List<string[]> Lines() { lock (lines) return lines.ToList(); }
        }

        private static GameTablesViewModel Open(object row, Seen seen, Func<string> answer = null)
        {
            return AppHarness.OnUi(() =>
            {
                var vm = new GameTablesViewModel(row);
                vm.SetAllPlayerAction = (cmd, args) => { };
                vm.OpenPlayerSeatControlAction = () => { };
                vm.SetPlayerSeatControlAction = () => { };
                vm.IsTourneyWatcher = watcher => { };
                vm.SetDefaultSponserSize = size => { };
                vm.SetClearTableAction = () => { };
                vm.SetClearTableActionWithAnimation = () => { };
                vm.SetPlayerChipsAction = (seat, chips) => { };
                vm.SetTableRoundAction = (round, c1, c2, c3) => { };
                vm.SetPlayerCardsAnimationAction = f => seen.Add(f);
                vm.UpdateGameTable += e => Task.CompletedTask;
                vm.UpdateGameTableAllCommands += e => { seen.Add(e.objCommandDetails); return Task.CompletedTask; };
                vm.UpdateGameTablePlayerCommands += e => { seen.Add(new[] { "@" + e.command, e.playerSeatNo.ToString() }.Concat(e.objCommandDetails).ToArray()); return Task.CompletedTask; };
                vm.UpdateGameTableMove += e => { Send(vm, answer?.Invoke() ?? "FOLD", Me, vm.tableid, "0"); return Task.CompletedTask; };
                vm.SetAnimationDuration(false);
                return vm;
            });
        }

        private static Models.Table Ring(string id, string game, string blinds, string min, string max) => new Models.Table
        {
            tableid = id, GameID = game, MoneyType = "P", Blinds = blinds, StakeAmt = blinds, StakeType = "NL", Maxplayers = "9",
            WaitingPlrs = "0", Min_Limit = min, Max_Limit = max, GameSpeed = "Normal", RPercent = "0", MRake = "0", TableName = "T" + id, ShowGameType = "NLH"
        };

        private static void Send(GameTablesViewModel vm, params string[] fields) =>
            vm.objAsyncSocketClient.SendCommand.Execute(string.Join("\t", fields) + "\n");

        /// <summary>Logs in, opens the table and takes the seat with the buy-in.</summary>
        private static GameTablesViewModel Sit(Models.Table row, Seen seen, int seat, int buyIn)
        {
            AppHarness.LogIn(Me, "secret2");
            GameTablesViewModel vm = Open(row, seen);
            AppHarness.WaitFor(() => vm.MySeatNo == -1);
            Send(vm, "LOGIN", Me, seat.ToString(), row.GameID, row.tableid, buyIn.ToString(), "P", "0", "0", row.Min_Limit);
            AppHarness.WaitFor(() => vm.MySeatNo == seat);
            return vm;
        }

        private static void Leave(GameTablesViewModel vm)
        {
            int seat = vm.MySeatNo;
            vm.isCloseApplication = true;
            Send(vm, "LOGGEDOUTPLAYER", vm.GameID, vm.tableid, Me, seat.ToString());
            AppHarness.WaitFor(() => vm.MySeatNo == -1);
        }

        /// <summary>Another player watching the table over a plain socket; its lines are collected.</summary>
        private static List<string[]> Watch(string tableId, out TcpClient client)
        {
            var got = new List<string[]>();
            client = new TcpClient("127.0.0.1", HostApp.Server.TcpPort);
            var stream = client.GetStream();
            new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" }.WriteLine("JOINTBL\treal@telvivia.test\t1\t" + tableId + "\tP\tNL\t9\t127.0.0.1\t1001");
            var reader = new StreamReader(stream);
            new Thread(() =>
            {
                try { string line; while ((line = reader.ReadLine()) != null) lock (got) got.Add(line.Split('\t')); }
                catch (IOException) { }
                catch (ObjectDisposedException) { }
            }) { IsBackground = true }.Start();
            return got;
        }

        private static string[] Find(List<string[]> got, Func<string[], bool> match)
        {
            string[] found = null;
            WaitUntil(() => { lock (got) found = got.FirstOrDefault(match); return found != null; });
            return found;
        }

        private static void WaitUntil(Func<bool> condition, int timeoutMs = 30000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < timeoutMs, "timed out waiting");
                Thread.Sleep(20);
            }
        }

        private static decimal Balance()
        {
            lock (HostApp.Server.State.Sync) return HostApp.Server.State.FindAccount(Me).PlayChips;
        }

        /// <summary>A seated player's chat line reaches another connection at the table with the sender and the seat, whose PLAYERS line names the sender.</summary>
        [Fact]
        public void ChatReachesTheOtherConnectionsWithTheSender()
        {
            var seen = new Seen();
            GameTablesViewModel vm = Sit(Ring("204", "3", "25/50", "1000", "5000"), seen, 3, 1000);
            List<string[]> other = Watch("204", out TcpClient client);
            using (client)
            {
                Find(other, f => f[0] == "OK");
                Send(vm, "CHAT", "Good luck all", "3");
                string[] chat = Find(other, f => f[0] == "CHAT");
                Assert.Equal(new[] { "CHAT", Me + ">Good luck all", "3" }, chat);
                Assert.Equal("PlayPam", Find(other, f => f[0] == "PLAYERS" && f[3] == chat[2])[1]);
                AppHarness.WaitFor(() => seen.All("@CHAT").Any(f => f[1] == "3"));
            }
            Leave(vm);
        }

        /// <summary>An emoji thrown at a seated player is broadcast with target seat, key and sender seat; one at an empty seat is not.</summary>
        [Fact]
        public void EmojiIsBroadcastToTheTable()
        {
            var seen = new Seen();
            GameTablesViewModel vm = Sit(Ring("204", "3", "25/50", "1000", "5000"), seen, 2, 1000);
            Send(vm, "EMOJI", Me, "6", "Smile");
            Send(vm, "EMOJI", Me, "2", "Wink");
            AppHarness.WaitFor(() => seen.All("EMOJI").Count > 0);
            Assert.Equal(new[] { "EMOJI", Me, "2", "Wink", "2" }, seen.All("EMOJI").Single());
            Leave(vm);
        }

        /// <summary>
        /// A top-up (RELOADCREDIT) leaves the balance at once and joins the stack right before the
        /// next hand; one past the table's maximum buy-in is refused.
        /// </summary>
        [Fact]
        public void TopUpLeavesTheBalanceAndJoinsTheStackAtTheNextHand()
        {
            var seen = new Seen();
            GameTablesViewModel vm = Sit(Ring("203", "2", "50/100", "2000", "10000"), seen, 4, 2000);
            AppHarness.WaitFor(() => seen.All("THISHAND").Count > 0);
            decimal before = Balance();
            int mark = seen.Lines().Count;
            Send(vm, "RELOADCREDIT", Me, "3000", "203");
            WaitUntil(() => Balance() == before - 3000);
            Send(vm, "RELOADCREDIT", Me, "6000", "203");

            // The line before the next THISHAND is the seat's stack with the top-up.
            List<string[]> all = null;
            int hand = -1;
            WaitUntil(() =>
            {
                all = seen.Lines();
                hand = all.FindIndex(mark, f => f[0] == "THISHAND");
                return hand > 0;
            });
            string[] credit = all[hand - 1];
            Assert.Equal(new[] { "@PLAYERCREDIT", "4" }, credit.Take(2));
            string[] last = all.Take(hand - 1).Last(f => (f[0] == "@SETDETAILS" || f[0] == "@PLAYERCREDIT") && f[1] == "4");
            decimal stack = decimal.Parse(last[0] == "@SETDETAILS" ? last[4] : last[5]);
            Assert.Equal(stack + 3000, decimal.Parse(credit[5]));
            Assert.Equal(before - 3000, Balance());
            Leave(vm);
        }

        /// <summary>A player who sits out is dealt no hands (PLAYERS shows the seat sitting out) until back.</summary>
        [Fact]
        public void SitOutSkipsHandsUntilBack()
        {
            var seen = new Seen();
            GameTablesViewModel vm = Sit(Ring("205", "19", "100/200", "4000", "20000"), seen, 5, 4000);
            AppHarness.WaitFor(() => seen.All("PLAYERCARDS").Any(f => f.Any(x => x.StartsWith("5&"))));
            Send(vm, "SITOUT", Me, "205");
            AppHarness.WaitFor(() => seen.All("IS_SITOUT").Any(f => f[1] == "5"));
            AppHarness.WaitFor(() => seen.All("@SETDETAILS").Any(f => f[1] == "5" && f[10] == "True"), 30000);
            int dealt = seen.All("PLAYERCARDS").Count;
            Thread.Sleep(1000);
            Assert.Equal(dealt, seen.All("PLAYERCARDS").Count);

            Send(vm, "BACK", Me, "205");
            AppHarness.WaitFor(() => seen.All("IS_BACK").Any(f => f[1] == "5"));
            AppHarness.WaitFor(() => seen.All("PLAYERCARDS").Skip(dealt).Any(f => f.Any(x => x.StartsWith("5&"))), 30000);
            Leave(vm);
        }

        /// <summary>
        /// A registered player joins the running tournament's table with the tournament's address
        /// and table id, is dealt hands with the tournament's chips, sees the levels go up, and the
        /// tournament finishes when one player has all the chips (a rebuy offered is taken).
        /// </summary>
        [Fact]
        public void TournamentTableJoinsRaisesLevelsAndFinishes()
        {
            AppHarness.LogIn(Me, "secret2");
            decimal before = Balance();
            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute("REGISTERPLAYER\t308\t" + Me + "\t\tR\t127.0.0.1\tRM\tdevice\n");
            Models.TournamentInfo info = null;
            WaitUntil(() => (info = new CommonPagesViewModel().GetRunningTourneyData("308").GetAwaiter().GetResult()) != null);
            var seen = new Seen();
            string play = "CALL";
            GameTablesViewModel vm = Open(info, seen, () => play);
            AppHarness.WaitFor(() => vm.MySeatNo > 0 && vm.IsTourney);
            Assert.Equal("Rebuy Duel [308-1]", vm.TableNameId);
            AppHarness.WaitFor(() => seen.All("LEVEL").Count >= 2);
            Assert.True(vm.BigBlind > 100);
            play = "ALLIN";
            bool rebought = false;
            WaitUntil(() =>
            {
                if (!rebought && seen.All("ACTIVATEREBUY").Count > 0) { rebought = true; Send(vm, "REBUYOK", "Y", "1"); }
                return seen.All("TOURNAMENTFINISHED").Count > 0;
            }, 60000);
            string winner = seen.All("TOURNAMENTFINISHED")[0][1];
            Assert.Contains(winner, new[] { Me, "Player 1" });
            AppHarness.WaitFor(() => vm.MyRank == (winner == Me ? "Rank 1" : "Rank 2"));
            int rebuys = seen.All("REBUYCOUNT").Count(f => f[1] == "1");
            Assert.Equal(before - 110 * (1 + rebuys), Balance() - (winner == Me ? 200 + 100 * rebuys : 0));
        }
    }
}
