using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using StandInServer;
using TelviVia.Host;
using TelviVia.UtilityClasses;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using TelviVia.Views.GameTables;
using Xunit;

namespace TelviVia.Tests
{
    /// <summary>
    /// Hands played through the game table page at tables of their own (added to the stand-in
    /// server for the test and taken away after it, so no other test's hand is in play there),
    /// some with a second player over a plain socket.
    /// </summary>
    public class TablePlayTests : IDisposable
    {
        const string Me = "play@telvivia.test", Second = "second@telvivia.test";
        static ServerState State => HostApp.Server.State;

        public TablePlayTests()
        {
            TableServer.BotDelayMs = 30;
        }

        public void Dispose()
        {
            TableServer.BotDelayMs = 300;
        }

        /// <summary>A play-money table (blinds 100/200, buy-in 4000 to 20000) with stand-ins from seat 3 on.</summary>
        private static RingTable Fresh(string id, string name, int gameId, params string[] standIns)
        {
            AppHarness.LogIn(Me, "secret2");
            var t = new RingTable { TableId = id, Name = name, GameID = gameId, MoneyType = "P", Limit = "NL", MaxPlayers = 6, SmallBlind = 100, BigBlind = 200, MinBuyIn = 4000, MaxBuyIn = 20000, Stakes = "Low", Seats = new string[6] };
            standIns.CopyTo(t.Seats, 2);
            lock (State.Sync)
            {
                State.Tables.Add(t);
                State.FindAccount(Me).PlayChips += 4000;
            }
            return t;
        }

        /// <summary>The player leaves the table (a turn answered first), then the table goes.</summary>
        private static void Leave(RingTable t)
        {
            AppHarness.LeaveTables();
            lock (State.Sync) State.Tables.Remove(t);
        }

        private static void Sit(RingTable t, string seat, int buyIn)
        {
            AppHarness.Run("tap lblTabRingGames");
            AppHarness.WaitFor(() => Shows("\"" + t.Name + "\""));
            AppHarness.Run("tap " + t.Name);
            AppHarness.WaitFor(() => AppHarness.Top() is GameTable && Shows(t.Name + " [" + t.TableId + "]"));
            AppHarness.Run("tap " + seat);
            AppHarness.WaitFor(() => AppHarness.Top() is CreditForm);
            AppHarness.Run("slide BlindsRangeSlider " + buyIn, "tap ImgSeatOnTable");
            AppHarness.WaitFor(() => Shows("\"PlayPam\""));
        }

        private static bool Shows(string text) => AppHarness.Screen().Contains(text);

        /// <summary>A turn on the page answered with check, else call; returns the screen before.</summary>
        private static string Play()
        {
            string screen = AppHarness.Screen();
            if (screen.Contains("Button [btnCheck]")) AppHarness.Run("tap btnCheck");
            else if (screen.Contains("Button [btnCall]")) AppHarness.Run("tap btnCall");
            return screen;
        }

        /// <summary>A turn on the page answered all in: the bet bar's All In and Raise, else Call.</summary>
        private static void AllIn(string screen)
        {
            if (screen.Contains("Button [btnBetRaise]")) AppHarness.Run(screen.Contains("[btnPre1]") ? "tap btnPre1" : "tap btnPost1", "tap btnBetRaise");
            else if (screen.Contains("Button [btnCall]")) AppHarness.Run("tap btnCall");
        }

        private static long HandNumber(string screen) => long.Parse("0" + Regex.Match(screen, "Hand Number : (\\d+)").Groups[1].Value);

        /// <summary>The seats whose callout reads Winner or Split.</summary>
        private static IEnumerable<int> Winners(string screen) =>
            Regex.Matches(screen, "\\[Player(\\d+)\\](?:(?!\\[lblPlayerTimer\\]).)*lblPlayerAction\\] \"(Winner|Split)", RegexOptions.Singleline).Select(m => int.Parse(m.Groups[1].Value));

        private static HandRecord Hand(RingTable t, Func<HandRecord, bool> match)
        {
            lock (State.Sync) return State.Hands.LastOrDefault(h => h.TableId == t.TableId && match(h));
        }

        /// <summary>
        /// A second player (a play-money account added for the test) at the table over a plain
        /// socket; each of its turns is answered with what Act gives for the MOVE line (a bet or
        /// raise goes to the most the turn allows: all in at no limit).
        /// </summary>
        sealed class Other : IDisposable
        {
            readonly RingTable table;
            readonly int seat;
            readonly TcpClient client = new TcpClient("127.0.0.1", HostApp.Server.TcpPort);
            readonly StreamWriter writer;
            readonly List<string[]> lines = new List<string[]>();

            public Other(RingTable table, int seat, int buyIn, Func<string[], string> act)
            {
                this.table = table;
                this.seat = seat;
                lock (State.Sync)
                {
                    if (State.FindAccount(Second) == null)
                        State.Accounts.Add(new Account { UserId = "1909", Email = Second, Password = "secret9", ScreenName = "SecondSid", IsPlayMoney = true });
                    State.FindAccount(Second).PlayChips += buyIn;
                }
                writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
                var reader = new StreamReader(client.GetStream());
                new Thread(() =>
                {
                    try
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            string[] f = line.Split('\t');
                            lock (lines) lines.Add(f);
                            if (f[0] == "MOVE" && f[1] == seat.ToString()) Send(act(f), Second, table.TableId, f[16].Split(',').Last());
                        }
                    }
                    catch (IOException) { }
                    catch (ObjectDisposedException) { }
                }) { IsBackground = true }.Start();
                Send("JOINTBL", Second, table.GameID.ToString(), table.TableId, "P", "NL", "6", "127.0.0.1", "1909");
                Send("LOGIN", Second, seat.ToString(), table.GameID.ToString(), table.TableId, buyIn.ToString(), "P", "100", "200", "4000");
            }

            void Send(params string[] fields)
            {
                lock (writer) writer.WriteLine(string.Join("\t", fields));
            }

            public bool Saw(Func<string[], bool> match)
            {
                lock (lines) return lines.Any(match);
            }

            /// <summary>Both seats were dealt into the hand.</summary>
            public bool BothIn(long hand, int mine) =>
                Saw(f => f[0] == "PLAYERCARDS" && f[1] == hand.ToString() && f.Any(x => x.StartsWith(mine + "&")) && f.Any(x => x.StartsWith(seat + "&")));

            public void Dispose()
            {
                Send("LOGGEDOUTPLAYER", table.GameID.ToString(), table.TableId, Second, seat.ToString());
                AppHarness.WaitFor(() => { lock (State.Sync) return !table.IsSeated(Second); });
                client.Dispose();
            }
        }

        /// <summary>
        /// With auto-muck off (the table's setting, sent on sitting), the player left alone when
        /// the other folds is offered Show and Muck; Show sends SHOWCARDS and the server shows the
        /// cards to the table (PLAYERCARDSINGAME of the seat); the buttons go.
        /// </summary>
        [Fact]
        public void ShowIsOfferedWhenTheOtherFoldsAndShowsTheCards()
        {
            RingTable t = Fresh("911", "Riga", 1);
            bool autoMuck = SettingsImplementationChanges.AUTOMUCK;
            SettingsImplementationChanges.AUTOMUCK = false;
            try
            {
                Sit(t, "Player1", 4000);
                using var other = new Other(t, 2, 4000, move => "FOLD");
                string offered = "";
                AppHarness.WaitFor(() => (offered = Play()).Contains("Button [btnShow]"), 60000);
                Assert.Contains("Button [btnMuck]", offered);
                AppHarness.Run("tap btnShow");
                AppHarness.WaitFor(() => other.Saw(f => f[0] == "PLAYERCARDSINGAME" && f[1] == "1") && !Shows("Button [btnShow]"), 30000);
            }
            finally
            {
                SettingsImplementationChanges.AUTOMUCK = autoMuck;
                Leave(t);
            }
        }

        /// <summary>
        /// The player (4000) and the second player (6000) all in, the stand-in calling: the main
        /// pot and the side pot each go to the best hand among their own players, and the page
        /// shows the side pot and each pot's winner.
        /// </summary>
        [Fact]
        public void SidePotAndMainPotGoToTheirOwnWinnersOnThePage()
        {
            RingTable t = Fresh("912", "Sofia", 1, "Ava");
            var winners = new Dictionary<long, HashSet<int>>();
            var sidePots = new HashSet<long>();
            try
            {
                Sit(t, "Player1", 4000);
                Other other = null;
                using (other = new Other(t, 2, 6000, move => other.BothIn(long.Parse(move[7]), 1) ? "RAISE" : "FOLD"))
                {
                    HandRecord hand = null;
                    AppHarness.WaitFor(() =>
                    {
                        string screen = AppHarness.Screen();
                        long number = HandNumber(screen);
                        if (other.BothIn(number, 1)) AllIn(screen); else Play();
                        if (!winners.ContainsKey(number)) winners[number] = new HashSet<int>();
                        winners[number].UnionWith(Winners(screen));
                        if (Regex.IsMatch(screen, "\\[SidePot1\\]\\s+StackLayout.*\\n.*\\n\\s+Label \\[lblChipValue\\] \"\\d")) sidePots.Add(number);
                        hand = Hand(t, h => h.Pots.Count == 2 && h.Actions.Count(a => a.Action == "All-In" && a.Seat <= 2) == 2);
                        return hand != null && winners.ContainsKey(hand.HandNumber) && hand.Pots.All(p => winners[hand.HandNumber].Contains(p.Winners[0]));
                    }, 90000);
                    Assert.Contains(hand.HandNumber, sidePots);
                    foreach (PotRecord pot in hand.Pots)
                    {
                        long Score(HandPlayer p) => HandRanking.Best(p.Cards, hand.Board, false, out _);
                        Assert.Equal(hand.Players.Where(p => pot.PotId == 0 || p.Committed > hand.Players.Min(x => x.Committed)).Max(Score), Score(hand.Players.Single(p => p.Seat == pot.Winners[0])));
                    }
                }
            }
            finally
            {
                Leave(t);
            }
        }

        /// <summary>
        /// At a run-it-twice table the player all in against the stand-in's call is asked to run
        /// it twice; Accept deals the second board, shown on the page and recorded.
        /// </summary>
        [Fact]
        public void RunItTwiceAcceptedDealsTheSecondBoardOnThePage()
        {
            RingTable t = Fresh("913", "Tallinn", 13, "Ava");
            try
            {
                Sit(t, "Player1", 4000);
                bool shown = false;
                var screens = new List<string>();
                HandRecord hand = null;
                AppHarness.WaitFor(() =>
                {
                    string screen = AppHarness.Screen();
                    screens.Add(screen);
                    if (screen.Contains("Button [btnAccept]")) AppHarness.Run("tap btnAccept");
                    else AllIn(screen);
                    shown |= Regex.IsMatch(screen, "TableRITCard5\\]\\s+Image \\[imgCard\\] src=facecards\\d_[2-9TJQKA][cdhs]");
                    return shown && (hand = Hand(t, h => h.Board2 != null)) != null && screen.Contains("TableCard1]\n    Image [imgCard] src=BlankCard");
                }, 60000);
                // Each board's winner shows; each board's cards are checked against its own winning five.
                screens = screens.Where(s => HandNumber(s) == hand.HandNumber).ToList();
                Assert.Subset(screens.SelectMany(Winners).ToHashSet(), hand.Pots.SelectMany(p => p.Winners).ToHashSet());
                Assert.Contains(screens, s => Checked(s, "TableCard", hand, hand.Board) && Checked(s, "TableRITCard", hand, hand.Board2));
            }
            finally
            {
                Leave(t);
            }
        }

        /// <summary>
        /// The board's places show the cards of its winning five and HIGHLIGHTIMAGE for the others
        /// and for the places a second board shares with the first.
        /// </summary>
        private static bool Checked(string screen, string frame, HandRecord hand, List<int> board)
        {
            HandPlayer winner = hand.Players.Single(p => p.Seat == hand.Pots.First(x => x.SecondBoard == (board == hand.Board2)).Winners[0]);
            HandRanking.Best(winner.Cards, board, false, out int[] five);
            return Enumerable.Range(0, 5).All(i => Regex.IsMatch(screen, frame + (i + 1) + "\\]\\s+Image \\[imgCard\\] src=" +
                (five.Contains(board[i]) && (board == hand.Board || board[i] != hand.Board[i]) ? ModCommon.GetDeckCard(board[i]) : "HIGHLIGHTIMAGE") + "\\s"));
        }

        /// <summary>
        /// Three-handed (the stand-ins act slowly), Call Any chosen among the pre-play buttons
        /// while a call is due plays itself when the turn comes: the server records a call that no
        /// tap made (its time-out folds). Call Any chosen after the player's last turn of a hand
        /// (the river, a stand-in still to act) ends with the hand: in each hand the seat's checks
        /// and calls are the taps and the choices that acted, no more.
        /// </summary>
        [Fact]
        public void PrePlayChoiceActsWhenTheTurnComes()
        {
            RingTable t = Fresh("914", "Utrecht", 1, "Ava", "Ben");
            TableServer.BotDelayMs = 1500;
            var made = new Dictionary<long, int>();
            long due = 0, carried = 0, riverTurn = 0;
            List<HandRecord> hands = null;
            int Acted(HandRecord h) => h.Actions.Count(x => x.Seat == 5 && (x.Action == "Call" || x.Action == "Check"));
            try
            {
                Sit(t, "Player5", 4000);
                AppHarness.WaitFor(() =>
                {
                    string screen = AppHarness.Screen();
                    long hand = HandNumber(screen);
                    if (screen.Contains("Button [btnCheck]") || screen.Contains("Button [btnCall]"))
                    {
                        AppHarness.Run(screen.Contains("Button [btnCheck]") ? "tap btnCheck" : "tap btnCall");
                        made[hand] = made.GetValueOrDefault(hand) + 1;
                        if (Regex.IsMatch(screen, "TableCard5\\]\\s+Image \\[imgCard\\] src=facecards\\d_[2-9TJQKA][cdhs]")) riverTurn = hand;
                    }
                    else if (screen.Contains("Button [btnPreCallAny] \"Call Any") && (screen.Contains("[btnPreCheck] \"Call ") || (riverTurn == hand && carried == 0)))
                    {
                        AppHarness.Run("tap btnPreCallAny");
                        if (riverTurn == hand) carried = hand;
                        else made[due = hand] = made.GetValueOrDefault(hand) + 1;
                    }
                    lock (State.Sync) hands = State.Hands.Where(h => h.TableId == t.TableId).ToList();
                    return hands.Any(h => Acted(h) != made.GetValueOrDefault(h.HandNumber))
                        || (hands.Any(h => h.HandNumber == due) && hands.Any(h => carried > 0 && h.HandNumber > carried));
                }, 120000);
                foreach (HandRecord h in hands)
                    Assert.True(Acted(h) == made.GetValueOrDefault(h.HandNumber), "hand " + h.HandNumber + ": " + Acted(h) + " checks and calls, " + made.GetValueOrDefault(h.HandNumber) + " made");
            }
            finally
            {
                TableServer.BotDelayMs = 30;
                Leave(t);
            }
        }

        /// <summary>The bet or raise button after the preset is tapped.</summary>
        private static string After(string preset) => Regex.Match(AppHarness.Run("tap " + preset), "btnBetRaise\\] \"([^\"]*)").Groups[1].Value;

        /// <summary>
        /// The game settings saved from the side menu (pre-flop slots 1 and 2 at 1 and 5 big
        /// blinds, post-flop slot 4 at 80% of the pot) give the table's bet bar its presets:
        /// pre-flop big-blind multiples, one below the least raise greyed and refused, All In the
        /// stack; after the flop (pot 400) Min, 1/2, 2/3 (0.66) and 80% of the pot.
        /// </summary>
        [Fact]
        public void BetBarPresetsFollowTheGameSettings()
        {
            RingTable t = null;
            string[] saved = { SettingsImplementationChanges.PreFlopBtn1, SettingsImplementationChanges.PreRange1, SettingsImplementationChanges.PreFlopBtn2,
                SettingsImplementationChanges.PreRange2, SettingsImplementationChanges.PostFlopBtn4, SettingsImplementationChanges.PostRange4 };
            try
            {
                // The side menu's Settings (a real-money player's menu; the settings are the device's).
                AppHarness.LogIn("real@telvivia.test", "secret1");
                AppHarness.WaitFor(() => App.objMainUserViewModel.objAsyncSocketClient != null && App.objMainUserViewModel.PlayerChip > 0);
                AppHarness.Run("tap ImgMenuOption", "wait 200");
                string path = AppHarness.OnUi(() =>
                {
                    ScreenNode label = HostScreen.Find("Settings");
                    return label.Parent.Children.SkipWhile(n => n != label).First(n => n.Element?.GetType() == typeof(Xamarin.Forms.BoxView)).Path;
                });
                AppHarness.Run("tap #" + path, "wait 500", "pick SettingsMenu 3", "wait 300", "tap btnPreFlop1", "tap PreF1BigBlind", "slide BigBlind1Slider 1",
                    "tap btnPreFlop2", "tap PreF2BigBlind", "slide BigBlind2Slider 5", "tap btnPostFlop4", "tap PostF4PercentPot", "slide PostFlop4Slider 80", "tap lblSaveButton", "wait 300", "tap ImgClosePopup", "wait 300");
                t = Fresh("915", "Vienna", 1, "Ava");
                Sit(t, "Player1", 4000);

                AppHarness.WaitFor(() => Shows("[btnPre1]") && Shows("Button [btnBetRaise]"), 30000);
                string screen = AppHarness.Screen();
                foreach (string preset in new[] { "btnPre1] \"All In", "btnPre2] \"4 BB", "btnPre3] \"3 BB", "btnPre4] \"5 BB", "btnPre5] \"1 BB" })
                    Assert.Contains(preset, screen);
                Assert.Equal("Raise 1000", After("btnPre4"));
                Assert.Equal("Raise 1000", After("btnPre5"));
                Assert.Equal("Raise 600", After("btnPre3"));
                Assert.Equal("Raise 4000", After("btnPre1"));
                // A free amount slid on the bet bar.
                Assert.Contains("btnBetRaise] \"Raise 700\"", AppHarness.Run("slide betbar 700"));
                Play();

                AppHarness.WaitFor(() => Shows("[btnPost1]") && Shows("Button [btnBetRaise] \"Bet"), 30000);
                Assert.Contains("btnPost2] \"80% Pt", AppHarness.Screen());
                Assert.Equal("Bet 200", After("btnPost4"));
                Assert.Equal("Bet 264", After("btnPost3"));
                Assert.Equal("Bet 320", After("btnPost2"));
                Assert.Equal("Bet 3800", After("btnPost1"));
                Assert.Equal("Bet 200", After("btnPost5"));
            }
            finally
            {
                SettingsImplementationChanges.PreFlopBtn1 = saved[0];
                SettingsImplementationChanges.PreRange1 = saved[1];
                SettingsImplementationChanges.PreFlopBtn2 = saved[2];
                SettingsImplementationChanges.PreRange2 = saved[3];
                SettingsImplementationChanges.PostFlopBtn4 = saved[4];
                SettingsImplementationChanges.PostRange4 = saved[5];
                if (t != null) Leave(t);
            }
        }
    }
}
