/*
 * Checks the home tab and lobby tabs for a logged-in player: the home card, the ring game list
 * with its filters and sorts, the my-tables and watched-tables tabs, the play-money side menu, and
 * header taps that act differently for real-money and play-money accounts. Where a test needs
 * particular server data, it sets seats, watchers or chips under State.Sync before logging in, so
 * the lobby loads them. ActiveTablesListsMyTablesAndWatchedOnes undoes its changes in a finally
 * block. Most checks search the screen dump for quoted table names, and some compare the positions
 * of two names to test sort order.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Rg.Plugins.Popup.Services;
using StandInServer;
using TelviVia.Host;
using TelviVia.UtilityClasses;
using TelviVia.Views.CommanPages;
using TelviVia.Views.Home;
using TelviVia.Views.Lobby;
using TelviVia.Views.Profile;
using Xamarin.Forms;
using Xunit;

namespace TelviVia.Tests
{
    public class LobbyTests
    {
        /// <summary>
        /// Starts the app, logs in through the login page and closes the popups the login opens
        /// (the notification banners for real money), leaving the home tab on top.
        /// </summary>
        private static void LogIn(string email, string password)
        {
            AppHarness.LogIn(email, password);
        }

        private static Account Account(string email)
        {
            lock (HostApp.Server.State.Sync) return HostApp.Server.State.FindAccount(email);
        }

        [Fact]
        public void HomeTabShowsPlayerTournamentsBellAndGift()
        {
            LogIn("real@telvivia.test", "secret1");
            // The tournament name appearing is taken as the sign that the home tab has loaded.
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("Daily Hold'em Freezeout"));
            string screen = AppHarness.Screen();
            Assert.Contains("Label [lblUsername] \"RealRon\"", screen);
            Assert.Contains("Label [lblVIPLevel] \"Silver\"", screen);
            // VIP points are shown with a thousands separator.
            Assert.Contains("Label [lblVIPPoints] \"1,250\"", screen);
            Assert.Contains("Label [lblTableCount] \"17\"", screen);

            AppHarness.Run("tap IconNotification");
            AppHarness.WaitFor(() => AppHarness.Top() is NotificationBaners);
            // Back closes the banner popup so the gift icon can be tapped.
            AppHarness.Run("back");
            AppHarness.Run("tap IconGift");
            AppHarness.WaitFor(() => AppHarness.Top() is GiftPopup);
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("Loyalty Rewards"));
            // Once the gift popup has loaded its rewards, the stored gift version code must be 3.
            Assert.Equal(3, SettingsImplementationChanges.GiftVersionCode);
        }

        [Fact]
        public void RingLobbyTabsFiltersSortAndNoData()
        {
            LogIn("real@telvivia.test", "secret1");
            AppHarness.Run("tap lblTabRingGames");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("\"Amsterdam\""));
            Assert.DoesNotContain("\"Kyoto\"", AppHarness.Screen());

            AppHarness.Run("tap BtnPLOGames");
            // The PLO filter removes Amsterdam from the list while keeping the PLO tables.
            AppHarness.WaitFor(() => !AppHarness.Screen().Contains("\"Amsterdam\""));
            Assert.Contains("\"Dublin\"", AppHarness.Screen());
            Assert.Contains("\"Edinburgh\"", AppHarness.Screen());

            // The filter panel: Pot Limit off leaves no PLO table.
            AppHarness.Run("tap BtnFilterGames", "tap Limit", "tap Pot Limit", "tap FrameTest");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("lblGameLobbyNoDataFound"));
            // Reset brings the PLO tables back.
            AppHarness.Run("tap BtnFilterGames", "tap Reset");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("\"Dublin\""));

            // The list view (a rotation switches to it) and its Blinds and Buy-in header sorts.
            AppHarness.Run("tap BtnAllGames");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("\"Amsterdam\""));
            // Reset turned every variant on again, Hi-Lo (Florence) too.
            Assert.Contains("\"Florence\"", AppHarness.Screen());
            // Rotation switches to GameTableList. The Blinds header is tapped twice, and the order
            // after the second tap is what the next check tests.
            AppHarness.Run("rotate GameTableList2", "tap Blinds", "tap Blinds");
            string screen = AppHarness.Screen();
            // Later searches start from this index, so only rows inside GameTableList count, not
            // names shown earlier in the dump.
            int list = screen.IndexOf("ListView [GameTableList]");
            Assert.True(list >= 0);
            Assert.True(screen.IndexOf("\"Jakarta\"", list) < screen.IndexOf("\"Amsterdam\"", list));
            screen = AppHarness.Run("tap Buy-in");
            // The dump from the Buy-in tap is searched from the list index taken from the previous
            // dump.
            Assert.True(screen.IndexOf("\"Florence\"", list) < screen.IndexOf("\"Barcelona\"", list));
        }

        [Fact]
        public void ActiveTablesListsMyTablesAndWatchedOnes()
        {
            lock (HostApp.Server.State.Sync)
            {
                var tables = HostApp.Server.State.Tables;
                var cairo = tables.First(t => t.Name == "Cairo");
                // Seats the player in Cairo's last seat unless they are already seated there, and
                // makes them a watcher at Dublin.
                if (!cairo.IsSeated("real@telvivia.test")) cairo.Seats[cairo.Seats.Length - 1] = "real@telvivia.test";
                tables.First(t => t.Name == "Dublin").Watchers.Add("real@telvivia.test");
            }
            int running;
            lock (HostApp.Server.State.Sync)
                running = HostApp.Server.State.Tournaments.Count(t => t.Players.Contains("real@telvivia.test") && t.Status(System.DateTime.UtcNow) != "Registering");
            try
            {
                LogIn("real@telvivia.test", "secret1");
                AppHarness.Run("tap lblTabActiveTables");
                // The expected count adds those tournaments to two; with one running tournament,
                // for example, the header reads "My Tables (3)".
                AppHarness.WaitFor(() => AppHarness.Screen().Contains("\"Cairo\"") && AppHarness.Screen().Contains("My Tables (" + (2 + running) + ")"));
                Assert.DoesNotContain("\"Dublin\"", AppHarness.Screen());
                AppHarness.Run("tap lblWatcherTab");
                AppHarness.WaitFor(() => AppHarness.Screen().Contains("\"Dublin\""));
                // The watcher tab shows only watched tables, so the seated Cairo must not appear.
                Assert.DoesNotContain("\"Cairo\"", AppHarness.Screen());
            }
            finally
            {
                // The seat and the watch go again, so later tests find Cairo free.
                lock (HostApp.Server.State.Sync)
                {
                    var tables = HostApp.Server.State.Tables;
                    var cairo = tables.First(t => t.Name == "Cairo");
                    // Empties the last seat and removes the watch even if the test failed, so
                    // later tests find the tables as the seed left them.
                    cairo.Seats[cairo.Seats.Length - 1] = null;
                    tables.First(t => t.Name == "Dublin").Watchers.Remove("real@telvivia.test");
                }
            }
        }

        [Fact]
        public void PlayMoneyMenuReloadsChipsAndClosesOnBackground()
        {
            Account play = Account("play@telvivia.test");
            // Set before login so the balance shows as "2,500.00" when the home tab loads.
            lock (HostApp.Server.State.Sync) play.PlayChips = 2500;
            LogIn("play@telvivia.test", "secret2");
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("\"2,500.00\""));

            AppHarness.Run("tap ImgMenuOption");
            string screen = AppHarness.Screen();
            Assert.Contains("IPhoneMenuOption [IPhoneMenuOption]", screen);
            AppHarness.Run("tap FrameTourn");
            // Tapping FrameTourn closes the side menu.
            Assert.DoesNotContain("IPhoneMenuOption [IPhoneMenuOption]", AppHarness.Screen());

            AppHarness.Run("tap ImgMenuOption");
            // Singleline lets .*? run across lines, so this takes the first BoxView path after the
            // "Reload Chips" label.
            string reload = Regex.Match(AppHarness.Screen(), "\"Reload Chips\".*?BoxView\\s+(#[0-9.]+)", RegexOptions.Singleline).Groups[1].Value;
            AppHarness.Run("tap " + reload);
            // The reload sets play chips to 10,000.00 and closes the menu.
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("\"10,000.00\""));
            Assert.DoesNotContain("IPhoneMenuOption [IPhoneMenuOption]", AppHarness.Screen());
        }

        [Fact]
        public void HeaderHandlersFollowTheMoneyType()
        {
            LogIn("play@telvivia.test", "secret2");
            AppHarness.Run("tap lblPlayerChips", "tap lblNickname");
            // For a play-money player, tapping the chips and the nickname opens nothing, so
            // HomeLobby stays on top.
            Assert.IsType<HomeLobby>(AppHarness.Top());
            AppHarness.Run("tap ImgBell");
            AppHarness.WaitFor(() => AppHarness.Top() is NotificationBaners);

            LogIn("real@telvivia.test", "secret1");
            // Counts the shared images before the tap, so the wait below looks for exactly one
            // more file.
            int shared = System.IO.Directory.GetFiles("/sdcard/Pictures", "Obretia_Club_*").Length;
            System.Threading.Thread.Sleep(1000);
            AppHarness.Run("tap ImgShare");
            AppHarness.WaitFor(() => System.IO.Directory.GetFiles("/sdcard/Pictures", "Obretia_Club_*").Length > shared);
            AppHarness.Run("tap lblNickname");
            // For a real-money player, tapping the nickname opens the profile, and its back button
            // returns to HomeLobby.
            AppHarness.WaitFor(() => AppHarness.Top() is ProfilePage);
            AppHarness.Run("tap ImgBackGameLobby");
            AppHarness.WaitFor(() => AppHarness.Top() is HomeLobby);
        }
    }
}
