using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using StandInServer;
using TelviVia.Host;
using TelviVia.UtilityClasses;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using TelviVia.Views.GameTables;
using TelviVia.Views.GameTables.SubViews;
using TelviVia.Views.Lobby;
using Xunit;

namespace TelviVia.Tests
{
    /// <summary>
    /// The game table page as the program opens it: a lobby row tapped, the table in the game
    /// area (MainTabPage's GamePageTab), against the stand-in server.
    /// </summary>
    public class GameTableTests
    {
        private static decimal PlayChips()
        {
            lock (HostApp.Server.State.Sync) return HostApp.Server.State.FindAccount("play@telvivia.test").PlayChips;
        }

        /// <summary>Taps the table's row in the ring-game lobby; the table comes up in the game area.</summary>
        private static GameTable Open(string name, string id)
        {
            AppHarness.Run("tap lblTabRingGames");
            AppHarness.WaitFor(() => Shows("\"" + name + "\""));
            AppHarness.Run("tap " + name);
            AppHarness.WaitFor(() => AppHarness.Top() is GameTable && Shows(name + " [" + id + "]"));
            return (GameTable)AppHarness.Top();
        }

        private static bool Shows(string text) => AppHarness.Screen().Contains(text);

        private static string Printed(params string[] commands)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                AppHarness.Run(commands);
                Thread.Sleep(300);
            }
            finally
            {
                Console.SetOut(console);
            }
            return printed.ToString();
        }

        /// <summary>
        /// A play-money table opens watched (its seats free, the Active tables tab lists it); a
        /// free seat reserves, the credit form closed releases it, a buy-in seats the player with
        /// that stack from the balance; the exit popup leaves (LOGGEDOUTPLAYER), the tab goes, the
        /// stack returns and the lobby tab it came from is back.
        /// </summary>
        [Fact]
        public void OpenWatchSitAndLeave()
        {
            AppHarness.LogIn("play@telvivia.test", "secret2");
            decimal before = PlayChips();
            GameTable table = Open("Madrid", "203");
            Assert.Contains("\"Seat Here\"", AppHarness.Screen());

            AppHarness.Run("tap btnLobby", "tap lblTabActiveTables", "tap lblWatcherTab");
            AppHarness.WaitFor(() => Shows("\"Madrid\""));
            AppHarness.Run("tap Madrid");
            AppHarness.WaitFor(() => AppHarness.Top() == table);

            AppHarness.Run("tap Player3");
            AppHarness.WaitFor(() => AppHarness.Top() is CreditForm);
            AppHarness.Run("tap ImgClosePopupSeatOnTable");
            AppHarness.WaitFor(() => AppHarness.Top() == table && !Shows("\"Reserved\""));

            AppHarness.Run("tap Player3");
            AppHarness.WaitFor(() => AppHarness.Top() is CreditForm);
            AppHarness.Run("slide BlindsRangeSlider 3000", "tap ImgSeatOnTable");
            AppHarness.WaitFor(() => Shows("\"PlayPam\"") && PlayChips() == before - 3000);

            Leave();
            AppHarness.WaitFor(() => AppHarness.Top() is ActiveTablePage && PlayChips() > before - 3000);
        }

        /// <summary>
        /// Seated with the table's minimum, the table menu's Add Chips tops up: the credit form's
        /// OK takes the amount from the balance for the next hand.
        /// </summary>
        [Fact]
        public void AddChipsWhenSeatedWithTheMinimum()
        {
            AppHarness.LogIn("real@telvivia.test", "secret1");
            Func<decimal> balance = () => { lock (HostApp.Server.State.Sync) return HostApp.Server.State.FindAccount("real@telvivia.test").RealChips; };
            decimal before = balance();
            Open("Geneva", "107");
            AppHarness.Run("tap Player4");
            AppHarness.WaitFor(() => AppHarness.Top() is CreditForm);
            AppHarness.Run("slide BlindsRangeSlider 40", "tap ImgSeatOnTable");
            AppHarness.WaitFor(() => Shows("\"RealRon\"") && balance() == before - 40);
            AppHarness.Run("tap imgSlider", "tap Add Chips");
            AppHarness.WaitFor(() => AppHarness.Top() is CreditForm);
            AppHarness.Run("tap ImgConfirm");
            AppHarness.WaitFor(() => balance() == before - 80);
            Leave();
        }

        /// <summary>
        /// Closes the table on top: a turn is answered first (check, else call), then the exit
        /// popup confirms.
        /// </summary>
        private static void Leave() => AppHarness.LeaveTables();

        /// <summary>
        /// Two tables open: the tab bar switches between them; one past MaxTableOpenCount is
        /// refused; a table closed from the Active tables tab goes with its tab.
        /// </summary>
        [Fact]
        public void SwitchTablesAndCloseFromActiveList()
        {
            AppHarness.LogIn("play@telvivia.test", "secret2");
            GameTable kyoto = Open("Kyoto", "201");
            AppHarness.Run("tap btnLobby");
            GameTable lisbon = Open("Lisbon", "202");
            AppHarness.Run("tap Table 201");
            AppHarness.WaitFor(() => AppHarness.Top() == kyoto);

            ModCommon.MaxTableOpenCount = 2;
            try
            {
                AppHarness.Run("tap btnLobby");
                Assert.Contains("[toast] You can play 2 tables at a time!!!", Printed("tap Madrid"));
            }
            finally
            {
                ModCommon.MaxTableOpenCount = 4;
            }

            AppHarness.Run("tap lblTabActiveTables", "tap lblWatcherTab");
            AppHarness.WaitFor(() => Shows("\"Kyoto\""));
            string row = Regex.Match(AppHarness.Screen(), "row \\d+:(?:(?!row \\d+:).)*?\"Kyoto\"(?:(?!row \\d+:).)*", RegexOptions.Singleline).Value;
            AppHarness.Run("tap " + Regex.Match(row, "BoxView\\s+(#[0-9.]+)").Groups[1].Value);
            AppHarness.WaitFor(() => !ModCommon.ActiveGameList.ContainsKey("201") && ModCommon.ActiveGameList.ContainsKey("202") && AppHarness.Top() is ActiveTablePage);
            AppHarness.Run("tap lblTabRingGames", "tap Lisbon");
            AppHarness.WaitFor(() => AppHarness.Top() == lisbon);
            AppHarness.Run("tap btnClose");
            AppHarness.WaitFor(() => AppHarness.Top() is NewGameLobby && ModCommon.ActiveGameList.Count == 0);
        }

        /// <summary>
        /// A password table asks first: a wrong password is refused, the right one opens it.
        /// </summary>
        [Fact]
        public void PasswordTableOpensWithTheRightPassword()
        {
            AppHarness.LogIn("real@telvivia.test", "secret1");
            AppHarness.Run("tap lblTabRingGames");
            AppHarness.WaitFor(() => Shows("\"Jakarta\""));
            AppHarness.Run("tap Jakarta");
            AppHarness.WaitFor(() => AppHarness.Top() is PasswordProtectedPanel);
            Assert.Contains("[toast] Invalid Password !!!", Printed("type Password nope", "tap ImgOK"));
            AppHarness.Run("type Password vip123", "tap ImgOK");
            AppHarness.WaitFor(() => AppHarness.Top() is GameTable && Shows("Jakarta [110]"));
            AppHarness.Run("tap btnClose");
            AppHarness.WaitFor(() => AppHarness.Top() is NewGameLobby);
        }

        /// <summary>
        /// Seated at a table with the stand-in players, the player answers each turn through the
        /// page's action buttons (check when free, else call; each sent as its line) until the
        /// hand's winner shows; the board was dealt on the way and the winner's stack shows. At the
        /// first turn the dealer button and the big blind's chips show, the own cards face up and the
        /// others' backs.
        /// </summary>
        [Fact]
        public void HandPlaysToTheEndThroughThePage()
        {
            AppHarness.LogIn("play@telvivia.test", "secret2");
            GameTable table = Open("Lisbon", "202");
            AppHarness.Run("tap Player5");
            AppHarness.WaitFor(() => AppHarness.Top() is CreditForm);
            AppHarness.Run("slide BlindsRangeSlider 4000", "tap ImgSeatOnTable");
            AppHarness.WaitFor(() => Shows("\"PlayPam\""));
            bool acted = false, river = false;
            string dealt = null;
            AppHarness.WaitFor(() =>
            {
                string screen = AppHarness.Screen();
                if (screen.Contains("Button [btnCheck]") || screen.Contains("Button [btnCall]"))
                {
                    dealt ??= screen;
                    AppHarness.Run(screen.Contains("Button [btnCheck]") ? "tap btnCheck" : "tap btnCall");
                    acted = true;
                }
                river |= acted && Regex.IsMatch(screen, "TableCard5\\]\\s+Image \\[imgCard\\] src=facecards\\d_[2-9TJQKA][cdhs]");
                return river && Regex.IsMatch(screen, "lblPlayerAction\\] \"(Winner|Split)");
            }, 60000);
            Assert.Contains("Image [DealerBtn] src=dealer.png", dealt);
            Assert.Contains("[lblChipValue] \"200\"", dealt);
            Assert.Matches("\\[Player5\\]\\s+StackLayout\\S*\\s+#\\S+\\s+StackLayout \\[PlayerCards\\]\\s+Image src=facecards\\d_[2-9TJQKA][cdhs] ", dealt);
            Assert.Matches("StackLayout \\[PlayerCards\\]\\s+Image src=backcard", dealt);
            Leave();
        }

        /// <summary>Opens the table and sits PlayPam at the seat with the buy-in.</summary>
        private static void Sit(string name, string id, string seat, int buyIn)
        {
            Open(name, id);
            AppHarness.Run("tap " + seat);
            AppHarness.WaitFor(() => AppHarness.Top() is CreditForm);
            AppHarness.Run("slide BlindsRangeSlider " + buyIn, "tap ImgSeatOnTable");
            AppHarness.WaitFor(() => Shows("\"PlayPam\""));
        }

        /// <summary>A finished hand of the table recorded by the server that matches.</summary>
        private static HandRecord Hand(string id, Func<HandRecord, bool> match)
        {
            lock (HostApp.Server.State.Sync) return HostApp.Server.State.Hands.LastOrDefault(h => h.TableId == id && match(h));
        }

        /// <summary>
        /// The bet bar's 3 BB preset raises to 600 (the server records it); on the flop a fold
        /// while a check is free asks through FoldCheckPopup, and confirming folds.
        /// </summary>
        [Fact]
        public void RaiseWithTheBetBarThenFoldWhenACheckIsFree()
        {
            AppHarness.LogIn("play@telvivia.test", "secret2");
            Sit("Lisbon", "202", "Player5", 4000);
            AppHarness.WaitFor(() => Shows("Button [btnBetRaise] \"Raise"), 30000);
            AppHarness.Run("tap btnPre3", "tap btnBetRaise");
            AppHarness.WaitFor(() => Shows("Button [btnCheck]"), 30000);
            AppHarness.Run("tap btnFold");
            AppHarness.WaitFor(() => AppHarness.Top() is FoldCheckPopup);
            AppHarness.Run("tap ImgConfirm");
            AppHarness.WaitFor(() => Hand("202", h => h.Actions.Any(a => a.Seat == 5 && a.Action == "Raise" && a.Amount == 600)
                && h.Actions.Any(a => a.Seat == 5 && a.Action == "Fold" && a.Street == "FLOP")) != null, 30000);
            Leave();
        }
    }
}
