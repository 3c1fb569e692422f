using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Services;
using StandInServer;
using TelviVia.Host;
using TelviVia.UtilityClasses;
using TelviVia.Views.Chat;
using TelviVia.Views.CocossharpGameTable.POPUPPAGES;
using TelviVia.Views.GameTables;
using Xamarin.Forms;
using Xunit;

namespace TelviVia.Tests
{
    /// <summary>
    /// The game table's popups opened as the table opens them (fields set, then pushed), driven
    /// through the host's screen, and the commands they raise for the table.
    /// </summary>
    public class TablePopupTests
    {
        static T Open<T>(Func<T> make) where T : Rg.Plugins.Popup.Pages.PopupPage
        {
            HandHistoryTests.CloseAll();
            T page = AppHarness.OnUi(make);
            AppHarness.OnUi(() => { PopupNavigation.Instance.PushAsync(page); return true; });
            AppHarness.WaitFor(() => AppHarness.Top() == page);
            return page;
        }

        /// <summary>
        /// Another player's profile (seat 3): the server's figures of the player, a colour, a tag
        /// and mute saved as the player's note on close and sent to the table ("SetPlayerNoteColor");
        /// an emoji raises the EMOJI command for that seat.
        /// </summary>
        [Fact]
        public void OtherPlayersProfileKeepsNoteAndSendsEmoji()
        {
            AppHarness.LogIn("play@telvivia.test", "secret2");
            HandHistoryTests.RecordHand(true, DateTime.UtcNow);
            Account ron = HostApp.Server.State.FindAccount("real@telvivia.test");
            int id = int.Parse(ron.UserId);
            // RealRon may still be dealt hands at a table another test left (a tournament goes on
            // without him), so the popup shows the count as it was at some time after this one.
            Func<int> handsNow = () => { lock (HostApp.Server.State.Sync) return HostApp.Server.State.Hands.Count(h => h.Players.Any(p => p.UserId == ron.UserId || string.Equals(p.Email, ron.Email, StringComparison.OrdinalIgnoreCase))); };
            int hands = handsNow();
            string[] noteSent = null;
            var commands = new List<string[]>();
            MessagingCenter.Subscribe<App, string[]>(this, "SetPlayerNoteColor", (s, a) => noteSent = a);
            SettingsImplementationChanges.ObjPlayerNote.Remove(id);

            var page = Open(() =>
            {
                var p = new ShowOtherProfileData { IsPageOpen = true, objEmoji = 3, PlayerID = id, PlayerName = "RealRon", SeatNo = 3, ProfileURL = "" };
                p.PopupCommand += c => { commands.Add(c); return System.Threading.Tasks.Task.CompletedTask; };
                return p;
            });
            AppHarness.WaitFor(() => { string shown = AppHarness.Screen(); return Enumerable.Range(hands, handsNow() - hands + 1).Any(n => shown.Contains("\"" + n + "\"")); });
            AppHarness.Run("tap Tick2", "type ColorNote Shark", "toggle chkMutePlayer", "tap ImgClosePopup");
            AppHarness.WaitFor(() => noteSent != null);
            Assert.Equal(new[] { "3", "#83d7c0", ron.UserId }, noteSent);
            var note = SettingsImplementationChanges.ObjPlayerNote[id];
            Assert.Equal(("#83d7c0", "Shark", true), (note.PlayerColorCode, note.PlayerTagText, note.IsMutePlayer));
            Assert.Contains("Shark", SettingsImplementationChanges.PlayerNoteData);
            MessagingCenter.Unsubscribe<App, string[]>(this, "SetPlayerNoteColor");

            // Shown again, the note is read back; an emoji goes to the table and closes the popup.
            AppHarness.OnUi(() => { PopupNavigation.Instance.PushAsync(page); return true; });
            string screen = AppHarness.Run("wait 100");
            Assert.Contains("Shark", screen);
            AppHarness.Run("pick EmojiItemList 0");
            Assert.Equal(new[] { "EMOJI", "3", AnimationCLS.objEmojiSpriteBtn.Keys.First(), "" }, commands.Single());
            Assert.Equal(0, AppHarness.OnUi(() => PopupNavigation.Instance.PopupStack.Count));
            SettingsImplementationChanges.ObjPlayerNote.Remove(id); // the mute would hold RealRon's lines at the tables of later tests
        }

        static string PathOf(string screen, string image) =>
            System.Text.RegularExpressions.Regex.Match(screen, "src=" + image + @"\s+(#\S+)").Groups[1].Value;

        /// <summary>
        /// The own profile (seat 2): an own emoji raises EMOJI with ISOWNEMOJI; the avatar opens
        /// SetPlayerAvatarPopup, where a default avatar and a camera photo become the player's
        /// picture on the server and in the header.
        /// </summary>
        [Fact]
        public void OwnProfileSendsEmojiAndChangesAvatar()
        {
            AppHarness.LogIn("real@telvivia.test", "secret1");
            Account ron = HostApp.Server.State.FindAccount("real@telvivia.test");
            var commands = new List<string[]>();
            var page = Open(() =>
            {
                var p = new ShowOwnProfileData { IsPageOpen = true, objEmoji = 2, PlayerID = 1001, PlayerName = "RealRon" };
                p.PopupCommand += c => { commands.Add(c); return System.Threading.Tasks.Task.CompletedTask; };
                return p;
            });
            AppHarness.Run("pick OwnEmojiItemList 1");
            Assert.Equal(new[] { "EMOJI", "2", AnimationCLS.objOwnEmojiSpriteBtn.Keys.ElementAt(1), "ISOWNEMOJI" }, commands.Single());

            AppHarness.OnUi(() => { PopupNavigation.Instance.PushAsync(page); return true; });
            AppHarness.Run("wait 100", "tap ImgPlayerAvatar");
            AppHarness.WaitFor(() => AppHarness.Top() is SetPlayerAvatarPopup);
            AppHarness.Run("pick DefaultAvatarList 2");
            string avatar = AnimationCLS.ObjDefaultAvatar.Keys.ElementAt(2);
            AppHarness.WaitFor(() => ron.ProfileImage.EndsWith("/avatars/" + avatar + ".png"));
            AppHarness.WaitFor(() => (App.objMainUserViewModel.ProfileImageSource as UriImageSource)?.Uri.ToString() == ron.ProfileImage);

            string photo = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(photo, new byte[] { 1, 2, 3, 4 });
            Environment.SetEnvironmentVariable("TELVIVIA_CAMERA_IMAGE", photo);
            AppHarness.OnUi(() => { PopupNavigation.Instance.PushAsync(new SetPlayerAvatarPopup()); return true; });
            AppHarness.Run("wait 100", "tap " + PathOf(AppHarness.Screen(), "CameraIcon"));
            AppHarness.WaitFor(() => ron.ProfileImage.EndsWith("/avatars/upload-1001.png"));
            Assert.Equal(new byte[] { 1, 2, 3, 4 }, TableProfileApi.UploadedImages["1001"]);
            Environment.SetEnvironmentVariable("TELVIVIA_CAMERA_IMAGE", null);
            HandHistoryTests.CloseAll();
        }

        /// <summary>
        /// The table settings popup: the boxes changed are kept for the table and Confirm raises
        /// the table's event and "ChangeTableTheme"; at a tournament table blind posting is off
        /// and its box cannot be turned on.
        /// </summary>
        [Fact]
        public void SettingsPopupConfirmsChoicesForTheTable()
        {
            AppHarness.LogIn("play@telvivia.test", "secret2");
            bool confirmed = false, theme = false;
            MessagingCenter.Subscribe<App>(this, "ChangeTableTheme", s => theme = true);
            var page = Open(() =>
            {
                var p = new GameTableSettingPopup(false, false);
                p.OnButtonClickEvent += (a, v) => confirmed = true;
                return p;
            });
            bool muck = page.AUTOMUCK, reload = page.IsAutoReloadCredit;
            AppHarness.Run("tap chkAutoMuck", "tap chkAutoReload", "tap ImgConfirm");
            AppHarness.WaitFor(() => confirmed && theme);
            Assert.Equal((!muck, !reload), (page.AUTOMUCK, page.IsAutoReloadCredit));
            Assert.Equal(0, AppHarness.OnUi(() => PopupNavigation.Instance.PopupStack.Count));
            MessagingCenter.Unsubscribe<App>(this, "ChangeTableTheme");

            var tourney = Open(() => new GameTableSettingPopup(false, true));
            AppHarness.Run("tap chkAutoPostBlind");
            Assert.False(tourney.IsAutopPostBlind);
            HandHistoryTests.CloseAll();
        }

        /// <summary>
        /// The chat box: a typed line (held to 65 characters) is raised as SENDCHAT for the table;
        /// players' lines show with the sender, and the dealer tab shows the game events and a copy
        /// of each line; the table's HideChatBox closes it.
        /// </summary>
        [Fact]
        public void ChatBoxSendsAndShowsLines()
        {
            AppHarness.LogIn("play@telvivia.test", "secret2");
            string[] sent = null;
            var chat = Open(() =>
            {
                var c = new ChatBox();
                c.ChatCommand += cmd => sent = cmd;
                return c;
            });
            string longLine = new string('x', 70);
            AppHarness.Run("type TxtMessage " + longLine, "tap " + PathOf(AppHarness.Screen(), "iconsend.png"));
            Assert.Equal(new[] { "SENDCHAT", longLine.Substring(0, 65) }, sent);

            AppHarness.OnUi(() =>
            {
                chat.ReceiveChat(new[] { "RealRon", "good luck", "Avatar_icon" });
                chat.AddMessagesToChat("Dealing flop");
                return true;
            });
            Assert.Contains("good luck", AppHarness.Run("wait 100"));
            string dealer = AppHarness.Run("tap lblDealerChatTab");
            Assert.Contains("Dealing flop", dealer);
            Assert.Contains("RealRon : good luck", dealer);
            AppHarness.OnUi(() => chat.HideChatBox(null).Wait(0));
            AppHarness.WaitFor(() => PopupNavigation.Instance.PopupStack.Count == 0);
        }

        /// <summary>
        /// Table info with the values the table sets, closed by OK; the stats popups: the table's
        /// players with their results and watchers, and a tournament as the server has it.
        /// </summary>
        [Fact]
        public void InfoAndStatsPopupsShowTheTable()
        {
            AppHarness.LogIn("real@telvivia.test", "secret1");
            var info = Open(() => new GameTableInfoPopup { IsPageOpen = true, tableid = "101", TableName = "Amsterdam", Min_Limit = 2, Max_Limit = 10, Rake = "5", RakeCap = 1, ShowGameLimit = "NL", ShowGameType = "NLH" });
            string screen = AppHarness.Run("wait 100");
            foreach (string text in new[] { "Table ID", "Amsterdam", "10.00", "5%", "NLH" }) Assert.Contains("\"" + text + "\"", screen);
            AppHarness.Run("tap ImgConfirm");
            AppHarness.WaitFor(() => !info.IsPageOpen && PopupNavigation.Instance.PopupStack.Count == 0);

            Open(() => new PlayerRealtimeResult
            {
                objPlayerList = new System.Collections.ObjectModel.ObservableCollection<Models.TableResult> { new Models.TableResult { PlayerName = "Ava", BuyIn = 10, Stack = 12.5 } },
                objWatcherPlayerList = new System.Collections.ObjectModel.ObservableCollection<Models.TableResult> { new Models.TableResult { PlayerName = "PlayPam" } }
            });
            screen = AppHarness.Run("wait 100");
            Assert.Contains("\"+2.50\"", screen);
            Assert.Contains("\"PlayPam\"", screen);

            Tournament t = HostApp.Server.State.Tournaments.First();
            Open(() => new RunningTourneyInfo { IsPageOpen = true, TourID = t.TourID });
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("\"" + t.Name + "\""));
            HandHistoryTests.CloseAll();
        }

        /// <summary>
        /// The table's "could not connect" view: OK raises CLOSETABLE for the table and hides it.
        /// </summary>
        [Fact]
        public void CloseGameTableViewOkClosesTheTable()
        {
            AppHarness.LogIn("play@telvivia.test", "secret2");
            string[] command = null;
            var view = AppHarness.OnUi(() => new Views.GameTables.SubViews.CloseGameTableView());
            view.PopupCommand += c => { command = c; return System.Threading.Tasks.Task.CompletedTask; };
            Open(() => new Rg.Plugins.Popup.Pages.PopupPage { Content = view });
            Assert.Contains("Could not connect to server!!", AppHarness.Screen());
            AppHarness.Run("tap ImgExit");
            Assert.Equal(new[] { "CLOSETABLE" }, command);
            AppHarness.WaitFor(() => !view.IsVisible);
            HandHistoryTests.CloseAll();
        }
    }
}
