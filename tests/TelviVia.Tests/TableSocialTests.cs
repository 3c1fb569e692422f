using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using StandInServer;
using TelviVia.Host;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using TelviVia.Views.GameTables;
using TelviVia.Views.GameTables.SubViews;
using Xunit;

namespace TelviVia.Tests
{
    /// <summary>
    /// The table around the game at a seated real-money table (Barcelona, seat Player6 with 50): chat, emojis,
    /// profiles and notes, the slider menu's settings and top-up, the seat panel.
    /// </summary>
    public class TableSocialTests
    {
        static GameTable Sit(string name = "Barcelona", string id = "102")
        {
            Watch(name, id);
            AppHarness.Run("tap Player6");
            AppHarness.WaitFor(() => AppHarness.Top() is CreditForm);
            AppHarness.Run("slide BlindsRangeSlider 50", "tap ImgSeatOnTable");
            AppHarness.WaitFor(() => AppHarness.Top() is GameTable);
            GameTable table = (GameTable)AppHarness.Top();
            AppHarness.WaitFor(() => Seat(table, "Player6").PlayerName == "real@telvivia.test" && Shows("Button [btnLobby]"));
            return table;
        }

        static void Watch(string name, string id, bool asksForGps = false, string email = "real@telvivia.test", string password = "secret1")
        {
            AppHarness.LogIn(email, password);
            AppHarness.Run("tap lblTabRingGames");
            AppHarness.WaitFor(() => Shows("\"" + name + "\""));
            AppHarness.Run("tap " + name);
            AppHarness.WaitFor(() => asksForGps ? AppHarness.Top() is TelviVia.Views.CommanPages.GPSPopup : AppHarness.Top() is GameTable && Shows(name + " [" + id + "]"));
        }

        static bool Shows(string text) => AppHarness.Screen().Contains(text);

        static decimal RealChips()
        {
            lock (HostApp.Server.State.Sync) return HostApp.Server.State.FindAccount("real@telvivia.test").RealChips;
        }

        static PlayerModel Seat(GameTable table, string name) => AppHarness.OnUi(() =>
            ((CSTPlayerControl)typeof(GameTable).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(table)).OBJPlayerModel);

        static string Printed(params string[] commands)
        {
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try { AppHarness.Run(commands); Thread.Sleep(300); }
            finally { Console.SetOut(console); }
            return printed.ToString();
        }

        /// <summary>Answers turns (check, else call) until the condition holds; a turn then due is left open.</summary>
        static void PlayUntil(Func<bool> condition)
        {
            AppHarness.WaitFor(() =>
            {
                if (condition()) return true;
                string screen = AppHarness.Screen();
                if (screen.Contains("Button [btnCheck]") || screen.Contains("Button [btnCall]"))
                    AppHarness.Run(screen.Contains("Button [btnCheck]") ? "tap btnCheck" : "tap btnCall");
                return false;
            }, 60000);
        }

        static void Leave() => AppHarness.LeaveTables();

        /// <summary>
        /// A line sent from the chat box comes back from the server (CHAT) and shows; the dealer
        /// tab holds it and the hand's events (MESSAGE); the seed's banned account is refused with its toast.
        /// The player and dealer colours and the font size of the chat settings show.
        /// </summary>
        [Fact]
        public void ChatSendsShowsAndRefusesABan()
        {
            Sit();
            (string p, string d, string size) = (SettingsImplementationChanges.PColor, SettingsImplementationChanges.DColor, SettingsImplementationChanges.ChatFontSize);
            (SettingsImplementationChanges.PColor, SettingsImplementationChanges.DColor, SettingsImplementationChanges.ChatFontSize) = ("#FF6347", "#7CFC00", "18");
            try
            {
                AppHarness.Run("tap IconChat");
                AppHarness.WaitFor(() => AppHarness.Top() is TelviVia.Views.Chat.ChatBox);
                AppHarness.Run("type TxtMessage hello table", "tap #0.1.5.1");
                AppHarness.WaitFor(() => Shows("\"hello table\" color=#FFFF6347 size=18"));
                AppHarness.Run("tap lblDealerChatTab");
                AppHarness.WaitFor(() => Shows("\"real@telvivia.test : hello table\"") && Shows("Dealing flop\" color=#FF7CFC00 size=18"), 40000);
            }
            finally { (SettingsImplementationChanges.PColor, SettingsImplementationChanges.DColor, SettingsImplementationChanges.ChatFontSize) = (p, d, size); }
            AppHarness.Run("back");
            Leave();
            Watch("Barcelona", "102", email: "muted@telvivia.test", password: "secret4");
            AppHarness.Run("tap IconChat");
            AppHarness.WaitFor(() => AppHarness.Top() is TelviVia.Views.Chat.ChatBox);
            Assert.Contains("[toast] Your chat has been blocked.", Printed("type TxtMessage again", "tap #0.1.5.1"));
            AppHarness.Run("back");
            Leave();
        }

        /// <summary>A watcher's line is refused with its toast: the skin does not let watchers chat.</summary>
        [Fact]
        public void WatcherChatRefusedWhenNotAllowed()
        {
            Watch("Edinburgh", "105");
            AppHarness.Run("tap IconChat");
            AppHarness.WaitFor(() => AppHarness.Top() is TelviVia.Views.Chat.ChatBox);
            Assert.Contains("[toast] Observer is not allowed to chat.", Printed("type TxtMessage hi", "tap #0.1.5.1"));
            Assert.DoesNotContain("\"hi\"", AppHarness.Screen());
            AppHarness.Run("back");
            Leave();
        }

        /// <summary>
        /// An emoji thrown at another seat is sent (EMOJI) and flies there; a second one too soon
        /// and one with emoticons disabled are refused.
        /// </summary>
        [Fact]
        public void EmojiFliesAndTooSoonOrDisabledIsRefused()
        {
            Sit();
            AppHarness.Run("tap Player2", "tap #0.22.0.0");
            AppHarness.WaitFor(() => Shows("src=EmojiBomb"));
            Assert.Contains("[toast] Please wait...!", Printed("tap Player2", "tap #0.22.1.0"));
            SettingsImplementationChanges.DisableEmoticons = true;
            try { Assert.Contains("[toast] Emoticons Disable.", Printed("tap Player2", "tap #0.22.1.0")); }
            finally { SettingsImplementationChanges.DisableEmoticons = false; }
            Leave();
        }

        /// <summary>
        /// Another player's colour note, tag and mute are saved and the colour reaches their seat
        /// (SetPlayerNoteColor); muted, their chat lines no longer show (NewNora at Cairo over a
        /// plain socket). A new avatar chosen in the own profile, a default one and then a camera
        /// photo, reaches the own seat (MYAVATAR) and the own profile.
        /// </summary>
        [Fact]
        public void NoteReachesTheSeatAndNewAvatarTheOwnSeat()
        {
            GameTable table = Sit("Cairo", "103");
            using var nora = new System.Net.Sockets.TcpClient("127.0.0.1", HostApp.Server.TcpPort) { ReceiveTimeout = 10000 };
            var say = new StreamWriter(nora.GetStream()) { AutoFlush = true };
            var hear = new StreamReader(nora.GetStream());
            say.Write("JOINTBL\tunbound@telvivia.test\t1\t103\tR\tFL\t6\t127.0.0.1\t1003\nLOGIN\tunbound@telvivia.test\t2\t1\t103\t20\tR\t0.5\t1\t20\nCHAT\tbefore the mute\n");
            AppHarness.WaitFor(() => Seat(table, "Player2").PlayerId == 1003);
            AppHarness.Run("tap IconChat");
            AppHarness.WaitFor(() => Shows("\"before the mute\""));
            AppHarness.Run("back", "tap Player2", "tap #0.9.0", "type ColorNote fish", "toggle chkMutePlayer", "tap ImgClosePopup");
            // The server's id of the player (PLAYERS [9]) keys the note; the colour backs the seat's name.
            AppHarness.WaitFor(() => Shows("[lblPlayerName] \"" + Seat(table, "Player2").PlayerDisplayName + "\" bg=#"));
            var note = SettingsImplementationChanges.ObjPlayerNote[1003];
            Assert.True(note.IsMutePlayer && note.PlayerTagText == "fish");
            say.Write("CHAT\tafter the mute\n");
            while (!hear.ReadLine().StartsWith("CHAT\tunbound@telvivia.test>after the mute")) { }
            AppHarness.Run("tap IconChat", "type TxtMessage mine", "tap #0.1.5.1");
            AppHarness.WaitFor(() => Shows("\"mine\""));
            Assert.DoesNotContain("after the mute", AppHarness.Screen());
            AppHarness.Run("back");
            SettingsImplementationChanges.ObjPlayerNote.Clear();
            say.Write("LOGGEDOUTPLAYER\t1\t103\tunbound@telvivia.test\t2\n");

            AppHarness.Run("tap Player6");
            AppHarness.WaitFor(() => AppHarness.Top() is ShowOwnProfileData);
            AppHarness.Run("tap ImgPlayerAvatar", "tap #0.4.2.0");
            AppHarness.WaitFor(() => (Seat(table, "Player6").PlayerImageURL ?? "").EndsWith("AvatarBlue.png"));
            string photo = Path.GetTempFileName();
            File.WriteAllBytes(photo, new byte[] { 1, 2, 3, 4 });
            Environment.SetEnvironmentVariable("TELVIVIA_CAMERA_IMAGE", photo);
            try
            {
                AppHarness.Run("back", "tap Player6");
                AppHarness.WaitFor(() => AppHarness.Top() is ShowOwnProfileData);
                AppHarness.Run("tap ImgPlayerAvatar", "tap #0.5");
                AppHarness.WaitFor(() => (Seat(table, "Player6").PlayerImageURL ?? "").EndsWith("/avatars/upload-1001.png"));
            }
            finally { Environment.SetEnvironmentVariable("TELVIVIA_CAMERA_IMAGE", null); }
            AppHarness.Run("back", "tap Player6");
            AppHarness.WaitFor(() => Shows("[ImgPlayerAvatar] src=" + Seat(table, "Player6").PlayerImageURL));
            AppHarness.Run("back");
            Leave();
        }

        /// <summary>
        /// The settings popup from the slider menu saves and sends its choices; the table theme
        /// it was given shows at once (ChangeTableTheme); the next seat sends the choice saved and
        /// its popup shows it.
        /// </summary>
        [Fact]
        public void SettingsFromTheSliderMenuChangeTheTable()
        {
            Sit();
            (string theme, bool muck) = (SettingsImplementationChanges.TABLENAME, SettingsImplementationChanges.AUTOMUCK);
            var lines = new System.Collections.Concurrent.ConcurrentQueue<string>();
            try
            {
                AppHarness.Run("tap imgSlider", "tap btnSettings");
                AppHarness.WaitFor(() => AppHarness.Top() is GameTableSettingPopup);
                SettingsImplementationChanges.TABLENAME = "GameTable2";
                AppHarness.Run("toggle chkAutoMuck", "tap ImgConfirm");
                AppHarness.WaitFor(() => Shows("src=GameTable2.png"));
                Leave();
                ServerHost.Log = lines.Enqueue;
                Sit();
                AppHarness.WaitFor(() => lines.Contains("TCP < real@telvivia.test AUTOMUCK real@telvivia.test False"));
                AppHarness.Run("tap imgSlider", "tap btnSettings");
                AppHarness.WaitFor(() => AppHarness.Top() is GameTableSettingPopup);
                Assert.Matches(@"\[chkAutoMuck\]\s+StackLayout\s+\S+\s+Image \[imgCheck\] src=CheckBoxOff", AppHarness.Screen());
                AppHarness.Run("tap ImgClosePopup");
            }
            finally { (SettingsImplementationChanges.TABLENAME, SettingsImplementationChanges.AUTOMUCK, ServerHost.Log) = (theme, muck, null); }
            Leave();
        }

        /// <summary>
        /// Top-up from the slider menu: the balance falls at once, the stack grows at the next
        /// hand.
        /// </summary>
        [Fact]
        public void TopUpGrowsTheStackAtTheNextHand()
        {
            GameTable table = Sit();
            decimal before = RealChips();
            AppHarness.Run("tap imgSlider", "tap btnCredit");
            AppHarness.WaitFor(() => AppHarness.Top() is CreditForm);
            AppHarness.Run("tap ImgConfirm");
            AppHarness.WaitFor(() => RealChips() == before - 20);
            PlayUntil(() => Seat(table, "Player6").PlayerCredit >= 60);
            Leave();
        }

        /// <summary>
        /// The seat panel: sit out (slider menu) shows on the seat and, from the next hand, offers
        /// I'm back and stand up; I'm back seats the player again.
        /// </summary>
        [Fact]
        public void SitOutAndBackThroughTheSeatPanel()
        {
            Sit();
            AppHarness.Run("tap imgSlider", "tap btnSitOut");
            AppHarness.WaitFor(() => Shows("\"Sitting Out\""));
            PlayUntil(() => Shows("Button [btnIamBack]") && Shows("Button [btnStandUp]"));
            AppHarness.Run("tap btnIamBack");
            AppHarness.WaitFor(() => !Shows("\"Sitting Out\"") && !Shows("Button [btnIamBack]"));
            Leave();
        }

        /// <summary>
        /// A watcher of a full table (Edinburgh) joins its waiting list and leaves it through the
        /// seat panel, as the server's WAITRANK and CLEARJOINWAITLIST tell.
        /// </summary>
        [Fact]
        public void WaitingListOfAFullTableThroughTheSeatPanel()
        {
            Watch("Edinburgh", "105");
            RingTable t = HostApp.Server.State.FindTable("105");
            AppHarness.WaitFor(() => Shows("Button [btnJoinWaitList]"));
            AppHarness.Run("tap btnJoinWaitList");
            AppHarness.WaitFor(() => Shows("Button [btnUnjoinWaitList]") && t.WaitingList.Contains("real@telvivia.test"));
            AppHarness.Run("tap btnUnjoinWaitList");
            AppHarness.WaitFor(() => Shows("Button [btnJoinWaitList]") && t.WaitingList.Count == 0);
            Leave();
        }

        /// <summary>
        /// Alone at a table (Cairo) the seat panel invites friends once (INVITEALL).
        /// </summary>
        [Fact]
        public void AloneInvitesFriends()
        {
            Sit("Cairo", "103");
            AppHarness.WaitFor(() => Shows("Button [btnInviteFriend] \"Invite Friends\""));
            // Another player of the skin, logged in and at a table, gets the invitation.
            using var lobby = new System.Net.Sockets.TcpClient("127.0.0.1", HostApp.Server.TcpPort) { ReceiveTimeout = 10000 };
            using var other = new System.Net.Sockets.TcpClient("127.0.0.1", HostApp.Server.TcpPort) { ReceiveTimeout = 10000 };
            new StreamWriter(lobby.GetStream()) { AutoFlush = true }.Write("LOBBYLOGIN\tplay@telvivia.test\t1002\n");
            new StreamWriter(other.GetStream()) { AutoFlush = true }.Write("JOINTBL\tplay@telvivia.test\t1\t101\tR\tNL\t9\t127.0.0.1\t1002\n");
            var reader = new StreamReader(other.GetStream());
            new StreamReader(lobby.GetStream()).ReadLine();
            reader.ReadLine();
            AppHarness.Run("tap btnInviteFriend");
            AppHarness.WaitFor(() => Shows("[btnInviteFriend] \"Invite Friends\" disabled"));
            string line;
            while (!(line = reader.ReadLine()).StartsWith("GSMBROADCASTINVITATION")) { }
            Assert.Contains("real@telvivia.test invites you to join him at |Cairo", line);
            Leave();
        }

        /// <summary>
        /// The table socket lost: the no-internet view shows, and the table rejoins (the seat
        /// still held) and the view goes.
        /// </summary>
        [Fact]
        public void LostTableSocketShowsNoInternetAndRejoins()
        {
            GameTable table = Sit();
            var vm = (TelviVia.ViewModels.GameTables.GameTablesViewModel)typeof(GameTable).GetField("objGameTablesViewModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(table);
            vm.objAsyncSocketClient.ObjSocket.Shutdown(System.Net.Sockets.SocketShutdown.Both);
            AppHarness.WaitFor(() => Shows("NoInternetView [NoInterNetConnectionView]"));
            AppHarness.WaitFor(() => !Shows("NoInternetView [NoInterNetConnectionView]") && Seat(table, "Player6").PlayerName == "real@telvivia.test", 20000);
            Leave();
        }

        /// <summary>
        /// Table info from the slider menu with the table's values (Cairo: limit and game type each
        /// in its place), closed by OK; the sponsor's logo (TBLSPONSOR) opens its page; the stats
        /// (TABLEINFOPLAYER, TABLEINFOWATCHER) list the seat's buy-in, stack and result, and a watcher.
        /// </summary>
        [Fact]
        public void TableInfoAndSponsorPage()
        {
            Sit("Cairo", "103");
            using var other = new System.Net.Sockets.TcpClient("127.0.0.1", HostApp.Server.TcpPort);
            new StreamWriter(other.GetStream()) { AutoFlush = true }.Write("JOINTBL\tplay@telvivia.test\t1\t103\tR\tFL\t9\t127.0.0.1\t1002\n");
            AppHarness.Run("tap imgSlider", "tap btnInfo");
            AppHarness.WaitFor(() => AppHarness.Top() is GameTableInfoPopup);
            string screen = AppHarness.Screen();
            foreach (string text in new[] { "103", "Cairo", "20.00", "100.00", "5%", "3.00", "FL", "NLH" }) Assert.Contains("\"" + text + "\"", screen);
            AppHarness.Run("tap ImgConfirm");
            AppHarness.WaitFor(() => AppHarness.Top() is GameTable && Shows("[SponserLogo] src=https://sponsor.example/logos/cairo.png"));
            AppHarness.Run("tap SponserLogo");
            AppHarness.WaitFor(() => Shows("WebView [Browser] url=https://sponsor.example/cairo"), 5000);
            AppHarness.Run("back", "tap ImgClosePopup", "tap imgSlider", "tap btnStats");
            AppHarness.WaitFor(() => Shows("\"RealRon\"") && Shows("\"50.00\"") && Shows("\"0.00\"") && Shows("\"PlayPam\""));
            AppHarness.Run("back");
            Leave();
        }

        /// <summary>
        /// A table that needs GPS (Florence): with location off GPSPopup asks, and Allow turns it
        /// on (the location stand-in's position); the position goes to the server (GEOLOCAITON),
        /// which refuses it (GEOLOGOUT) next to another player's.
        /// </summary>
        [Fact]
        public void TableThatNeedsGpsAsksAndSendsThePosition()
        {
            var lines = new System.Collections.Concurrent.ConcurrentQueue<string>();
            Environment.SetEnvironmentVariable("TELVIVIA_LOCATION", null);
            try
            {
                Watch("Florence", "106", true);
                // Another player watching the table a few metres away.
                using var other = new System.Net.Sockets.TcpClient("127.0.0.1", HostApp.Server.TcpPort);
                new StreamWriter(other.GetStream()) { AutoFlush = true }.Write("JOINTBL\tplay@telvivia.test\t3\t106\tR\tPL\t9\t127.0.0.1\t1002\nGEOLOCAITON\t38.7224\t-9.1393\n");
                ServerHost.Log = lines.Enqueue;
                Environment.SetEnvironmentVariable("TELVIVIA_LOCATION", "38.7223,-9.1393");
                string printed = Printed("tap ImgAllow", "wait 1000");
                Assert.Contains("[gps] enable requested", printed);
                Assert.Contains("[toast] Players in close proximity cannot play at the same table", printed);
                Assert.Contains("TCP < real@telvivia.test GEOLOCAITON 38.7223 -9.1393", lines);
            }
            finally { ServerHost.Log = null; Environment.SetEnvironmentVariable("TELVIVIA_LOCATION", null); }
            Leave();
        }

        /// <summary>A table whose server can't be reached shows CloseGameTableView; its OK closes the table.</summary>
        [Fact]
        public void TableThatCannotConnectShowsTheCloseView()
        {
            AppHarness.LogIn("real@telvivia.test", "secret1");
            AppHarness.Run("tap lblTabRingGames");
            AppHarness.WaitFor(() => Shows("\"Cairo\""));
            string port = SettingsImplementationChanges.ServerPort;
            try
            {
                SettingsImplementationChanges.ServerPort = "1";
                AppHarness.Run("tap Cairo");
                AppHarness.WaitFor(() => Shows("CloseGameTableView"));
            }
            finally { SettingsImplementationChanges.ServerPort = port; }
            AppHarness.Run("tap ImgExit");
            AppHarness.WaitFor(() => ModCommon.ActiveGameList.Count == 0 && !(AppHarness.Top() is GameTable));
        }

        /// <summary>
        /// The theme chosen in the settings shows on the next table; a deck
        /// chosen at the table (its settings' theme) draws the board shown again from that deck.
        /// </summary>
        [Fact]
        public void ThemeChosenInTheSettingsShowsOnTheNextTable()
        {
            string theme = SettingsImplementationChanges.TABLENAME;
            SettingsImplementationChanges.TABLENAME = "GameTable3";
            try
            {
                Sit(); Assert.Contains("src=GameTable3.png", AppHarness.Screen());
                // The flop and this seat's turn: the hand then waits while the deck is changed.
                PlayUntil(() => Shows("TableCard3]\n    Image [imgCard] src=facecards1_") && Shows("Button [btnCheck]"));
                AppHarness.Run("tap imgSlider", "tap btnSettings", "tap TblBox", "pick FaceCardItemList 1", "tap lblSaveButton", "tap ImgClosePopup", "wait 300");
                Assert.Matches("TableCard3\\]\\s+Image \\[imgCard\\] src=facecards2_[2-9TJQKA][cdhs]\\s", AppHarness.Screen());
            }
            finally { SettingsImplementationChanges.TABLENAME = theme; SettingsImplementationChanges.CARDDECK = "facecards1"; ModCommon.SetFaceCard(); }
            Leave();
        }
    }
}
