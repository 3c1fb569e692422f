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
    public class DealerTests
    {
        const string Me = "play@telvivia.test";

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
            TableServer.BotDelayMs = 30;
            TableServer.HandPauseMs = 300;
            var row = new Models.Table
            {
                tableid = "202", GameID = "1", MoneyType = "P", Blinds = "100/200", StakeAmt = "100/200", StakeType = "NL",
                Maxplayers = "6", WaitingPlrs = "0", Min_Limit = "4000", Max_Limit = "20000", GameSpeed = "Turbo",
                RPercent = "0", MRake = "0", TableName = "Lisbon", ShowGameType = "NLH"
            };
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

            // The stack given back on leaving is the buy-in plus the results of the hands played.
            vm.isCloseApplication = true;
            Send(vm, "LOGGEDOUTPLAYER", "1", "202", Me, "5");
            AppHarness.WaitFor(() => vm.MySeatNo == -1);
            WaitForLastHand("202");
            List<HandRecord> played = Hands("202").Where(h => h.HandNumber > firstHand).ToList();
            Assert.Contains(played, h => h.Actions.Any(a => a.Seat == 5 && a.Action == "Call"));
            decimal net = played.SelectMany(h => h.Players).Where(p => p.Email == Me).Sum(p => p.Net);
            Assert.Equal(before + net, Balance(Me));
        }
    }
}
