/*
 * Drives the logged-in lobby through the test harness and checks the results in three ways: the
 * rendered screen text, the values in SettingsImplementationChanges, or the console output
 * captured while commands run. Each test logs in afresh, which closes the previous lobby socket
 * and clears popups, so tests do not depend on the order they run in. Server events such as a
 * kick, a version notice or maintenance are triggered by posting JSON to the host server's admin
 * endpoints. App exits are detected through a counter on AppHarness. The password and language
 * tests put their changes back before ending, because later logins and screens rely on the
 * original values.
 */
using System.Net.Http;
using System.Threading;
using System.Text;
using Rg.Plugins.Popup.Services;
using TelviVia.Host;
using TelviVia.UtilityClasses;
using TelviVia.Views.CommanPages;
using TelviVia.Views.Lobby;
using Xamarin.Forms;
using Xunit;

namespace TelviVia.Tests
{
    /// <summary>
    /// Side menu, settings, profile, feedback and the app's exit paths.
    /// </summary>
    public class ProfileTests
    {
        /// <summary>
        /// One static client is reused by every admin and mailbox request to the host server in
        /// this class.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient();

        /// <summary>
        /// Defaults to the real-money account. Both the admin calls and the mailbox lookup act on
        /// whichever account is logged in here.
        /// </summary>
        private static void LogIn(string password = "secret1", string email = "real@telvivia.test")
        {
            // The null-conditional lets the first login run before any user model exists. On later
            // calls it closes the old session's socket so the new login opens its own.
            AppHarness.OnUi(() => { App.objMainUserViewModel?.CloseSocketConnection(); return true; });
            ClearPopups();
            AppHarness.LogIn(email, password);
            // A socket plus a positive chip balance shows that the lobby has received the player's
            // data. Waiting on only one of them could let a test act before the lobby is ready.
            AppHarness.WaitFor(() => App.objMainUserViewModel.objAsyncSocketClient != null && App.objMainUserViewModel.PlayerChip > 0);
        }

        private static void Admin(string action, string text)
        {
            // The text is spliced into the JSON unescaped, so callers pass only plain values such
            // as a version number or an empty string.
            string body = "{\"UserEmail\":\"real@telvivia.test\",\"Text\":\"" + text + "\"}";
            // Blocks on the response, and EnsureSuccessStatusCode throws on any non-success
            // status, which fails the calling test.
            Http.PostAsync(HostApp.Server.BaseUrl + "/admin/" + action, new StringContent(body, Encoding.UTF8, "application/json")).Result.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Runs the commands; true if the app asked to close within five seconds.
        /// </summary>
        private static bool ClosesApp(params string[] commands)
        {
            // Counts exits relative to a snapshot rather than an absolute value, since earlier
            // tests may already have raised the counter. Volatile reads make sure that each check
            // in the loop sees increments made on another thread.
            int before = Volatile.Read(ref AppHarness.Exits);
            AppHarness.Run(commands);
            var watch = System.Diagnostics.Stopwatch.StartNew();
            // Polls in 100 ms steps for at most 5000 ms. For example, an exit raised 300 ms in
            // ends the loop after about three waits, and the method returns true.
            while (Volatile.Read(ref AppHarness.Exits) == before && watch.ElapsedMilliseconds < 5000)
                AppHarness.Run("wait 100");
            return Volatile.Read(ref AppHarness.Exits) > before;
        }

        private static void ClearPopups()
        {
            AppHarness.OnUi(() =>
            {
                // Copies the stack to a list first, because each removal changes the live
                // PopupStack that is being iterated.
                foreach (var page in System.Linq.Enumerable.ToList(PopupNavigation.Instance.PopupStack))
                {
                    PopupNavigation.Instance.RemovePageAsync(page, false);
                }
                return true;
            });
            // Gives the removals time to take effect before the next command reads the screen.
            AppHarness.Run("wait 100");
        }

        [Fact]
        public void KickedByServerShowsLogoutPopupAndClosesApp()
        {
            LogIn();
            Admin("kick", "");
            // The kick arrives over the lobby socket, so the test waits for the popup instead of
            // checking right away.
            AppHarness.WaitFor(() => AppHarness.Top() is LogoutPopup);
            Assert.Contains("You are kicked by our administrator.", AppHarness.Screen());
            Assert.True(ClosesApp("tap ImgYes"));
            // Confirming the kick must exit without the lost-connection popup appearing as the
            // socket goes down.
            Assert.DoesNotContain("NoInternetPopup", AppHarness.Screen());
            ClearPopups();
        }

        [Fact]
        public void NewVersionAndMaintenanceOpenUpdateAppVersion()
        {
            LogIn();
            Admin("version", "2.0");
            AppHarness.WaitFor(() => AppHarness.Top() is UpdateAppVersion);
            Assert.Contains("new version", AppHarness.Screen());
            ClearPopups();
            // Maintenance reuses the UpdateAppVersion popup, so only the screen text tells it
            // apart from the version notice.
            Admin("maintenance", "");
            AppHarness.WaitFor(() => AppHarness.Top() is UpdateAppVersion);
            Assert.Contains("under maintanance", AppHarness.Screen());
            Assert.True(ClosesApp("tap ImgMaintanance"));
            ClearPopups();
        }

        [Fact]
        public void LostLobbySocketShowsNoInternetUntilBack()
        {
            LogIn();
            // Shuts the socket down from the client side to simulate a lost connection. The popup
            // must appear and then close within 8 s, once the client is connected again.
            AppHarness.OnUi(() => { App.objMainUserViewModel.objAsyncSocketClient.ObjSocket.Shutdown(System.Net.Sockets.SocketShutdown.Both); return true; });
            AppHarness.WaitFor(() => AppHarness.Top() is NoInternetPopup);
            AppHarness.WaitFor(() => !(AppHarness.Top() is NoInternetPopup), 8000);
            Assert.True(App.objMainUserViewModel.objAsyncSocketClient.Connected);
        }

        [Fact]
        public void BackOnLobbyAsksToCloseApp()
        {
            LogIn();
            AppHarness.Run("back");
            // IsType requires the exact type, so a derived popup would fail here.
            Assert.IsType<CloseApplicationPopup>(AppHarness.Top());
            AppHarness.Run("tap ImgNo");
            // ImgNo only dismisses the popup. The second back press brings it up again, and ImgYes
            // then exits.
            Assert.False(AppHarness.Top() is CloseApplicationPopup);
            AppHarness.Run("back");
            Assert.True(ClosesApp("tap ImgYes"));
            ClearPopups();
        }

        /// <summary>
        /// What the host and the device stand-ins print while the commands run.
        /// </summary>
        private static string Printed(params string[] commands)
        {
            var output = new System.IO.StringWriter();
            var console = System.Console.Out;
            // Console.Out is process-wide, so anything printed from any thread during the commands
            // is captured. The finally block restores the original writer even if a command
            // throws.
            System.Console.SetOut(output);
            try
            {
                AppHarness.Run(commands);
            }
            finally
            {
                System.Console.SetOut(console);
            }
            return output.ToString();
        }

        private static void Open(Rg.Plugins.Popup.Pages.PopupPage page)
        {
            // The push is not awaited. The 300 ms wait lets the popup appear before commands
            // target it.
            AppHarness.OnUi(() => { PopupNavigation.Instance.PushAsync(page); return true; });
            AppHarness.Run("wait 300");
        }

        [Fact]
        public void LogoutClosesSocketAndAppThenStartAsksToLogIn()
        {
            LogIn();
            // The model is kept before logout so the test can check afterwards that logout cleared
            // its socket client.
            var user = App.objMainUserViewModel;
            Open(AppHarness.OnUi(() => new Views.Profile.SwitchAccountPopup("LOGOUT")));
            Assert.Contains("Do you really want to Logout?", AppHarness.Screen());
            Assert.True(ClosesApp("tap ImgYes"));
            Assert.Null(user.objAsyncSocketClient);
            ClearPopups();
            // A fresh start after logout must land on the login page rather than the lobby.
            AppHarness.Start();
            Assert.IsType<Views.LOGIN.LoginPage>(AppHarness.Top());
        }

        [Fact]
        public void FeedbackIsSentListedAndOpenedAndEmptyIsRefused()
        {
            LogIn();
            Open(AppHarness.OnUi(() => new Views.Profile.SendFeedback()));
            // Sending empty feedback is refused with a printed message instead of a request.
            Assert.Contains("Please enter your feedback", Printed("tap btnSendFeedback", "wait 300"));
            AppHarness.Run("type txtFeedbackMessage The lobby is great", "tap btnSendFeedback", "wait 500");
            // Reaches the editor as the fourth child of the page's StackLayout. Its text becoming
            // empty signals that the send went through. Reordering that layout would break this
            // cast.
            AppHarness.WaitFor(() => ((Editor)((StackLayout)((ContentPage)AppHarness.Top()).Content).Children[3]).Text == "");
            AppHarness.Run("tap btnFeedbackList", "wait 500");
            Assert.IsType<Views.Profile.FeedbackRecordList>(AppHarness.Top());
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("Suggestion"));
            AppHarness.Run("pick FeedBackListView 0", "wait 300");
            Assert.IsType<Views.Profile.DetailedFeedbackMessage>(AppHarness.Top());
            Assert.Contains("The lobby is great", AppHarness.Screen());
            ClearPopups();
        }

        [Fact]
        public void ContactShowsVersionAndOpensMail()
        {
            LogIn();
            // The side menu's Settings, then the settings list's Contact row.
            string menu = AppHarness.Run("tap ImgMenuOption");
            // Singleline lets the lazy match span lines, so it takes the path of the nearest
            // BoxView after the "Settings" label, which is the tappable box over that row.
            AppHarness.Run("tap " + System.Text.RegularExpressions.Regex.Match(menu, "\"Settings\".*?BoxView\\s+(#[0-9.]+)", System.Text.RegularExpressions.RegexOptions.Singleline).Groups[1].Value);
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("\"Contact\""));
            AppHarness.Run("tap Contact");
            Assert.IsType<Views.Profile.ContactPopup>(AppHarness.Top());
            // Requires a "V" followed by a digit, without fixing which version is shown.
            Assert.Matches("V [0-9]", AppHarness.Screen());
            Assert.Contains("[open] mailto:care@cardroom.example", Printed("tap ImgEmail"));
            ClearPopups();
        }

        [Fact]
        public void SoundSettingsAreSavedAndTheTableSoundsFollowThem()
        {
            LogIn();
            // Both flags are set first so the save can be seen to overwrite them. Picking row 0
            // and saving turns both off and leaves IsPlayerBet on.
            SettingsImplementationChanges.IsMuteAll = true;
            SettingsImplementationChanges.IsTurnEnd = true;
            Open(AppHarness.OnUi(() => new Views.Profile.SoundSettingPopupPage()));
            AppHarness.Run("pick SoundList 0", "tap lblSaveButton", "wait 300");
            Assert.False(SettingsImplementationChanges.IsTurnEnd);
            Assert.False(SettingsImplementationChanges.IsMuteAll);
            Assert.True(SettingsImplementationChanges.IsPlayerBet);
            Assert.Contains("[sound] Bet", OnUiPrinted(() => AnimationCLS.PlayGameSoundEffect("Bet")));
            // EndTurn stays silent because IsTurnEnd was just saved as false.
            Assert.DoesNotContain("[sound]", OnUiPrinted(() => AnimationCLS.PlayGameSoundEffect("EndTurn")));
            ClearPopups();
            Open(AppHarness.OnUi(() => new Views.Profile.SoundSettingPopupPage()));
            // Tapping the element at path #0.4.0 turns mute-all back on and lets EndTurn sound
            // again. The theme and chat tests tap the same path to restore their values.
            AppHarness.Run("tap #0.4.0", "wait 300");
            Assert.True(SettingsImplementationChanges.IsMuteAll);
            Assert.Contains("[sound] EndTurn", OnUiPrinted(() => AnimationCLS.PlayGameSoundEffect("EndTurn")));
            ClearPopups();
        }

        /// <summary>
        /// Works like Printed, but captures what a single action prints while running on the UI
        /// thread, rather than what harness commands print.
        /// </summary>
        private static string OnUiPrinted(System.Action action)
        {
            var output = new System.IO.StringWriter();
            var console = System.Console.Out;
            System.Console.SetOut(output);
            try
            {
                AppHarness.OnUi(() => { action(); return true; });
            }
            finally
            {
                System.Console.SetOut(console);
            }
            return output.ToString();
        }

        [Fact]
        public void ChangePasswordThenLogsInAndWrongOldIsRefused()
        {
            LogIn();
            Open(AppHarness.OnUi(() => new Views.Profile.Changepassword()));
            // The new and confirm fields keep their text, so the second attempt below retypes only
            // the old password.
            Assert.Contains("Old password is wrong", Printed("type txtOldPassword wrong1", "type txtNewPassword secret9", "type txtConfirmPassword secret9", "tap btnSavePassword", "wait 500"));
            Assert.Contains("Password changed", Printed("type txtOldPassword secret1", "tap btnSavePassword", "wait 500"));
            ClearPopups();
            // Logging in with the new password proves the change reached the server. Changing it
            // back keeps the other tests' default login working.
            LogIn("secret9");
            Open(AppHarness.OnUi(() => new Views.Profile.Changepassword()));
            Assert.Contains("Password changed", Printed("type txtOldPassword secret9", "type txtNewPassword secret1", "type txtConfirmPassword secret1", "tap btnSavePassword", "wait 500"));
            ClearPopups();
        }

        [Fact]
        public void LanguageIsSavedAndTheAppAsksToRestart()
        {
            LogIn();
            Open(AppHarness.OnUi(() => new Views.Profile.LanguagePopup("Settings")));
            AppHarness.Run("tap lblHinLang", "tap lblSaveButton", "wait 500");
            Assert.Equal("hi", SettingsImplementationChanges.Lang);
            Assert.IsType<Views.Profile.ConfirmLanguageSetting>(AppHarness.Top());
            // Restores the language so screens in later tests show the English texts they assert
            // on.
            SettingsImplementationChanges.Lang = "en";
            ClearPopups();
        }

        /// <summary>
        /// Taps the side menu's item with this text (the transparent box laid over its row).
        /// </summary>
        private static void TapMenuItem(string text)
        {
            AppHarness.Run("tap ImgMenuOption", "wait 200");
            string path = AppHarness.OnUi(() =>
            {
                // Starting from the label, takes the first BoxView among its later siblings. First
                // throws if none follows, which fails the test.
                ScreenNode label = HostScreen.Find(text);
                return System.Linq.Enumerable.First(System.Linq.Enumerable.SkipWhile(label.Parent.Children, n => n != label), n => n.Element?.GetType() == typeof(BoxView)).Path;
            });
            AppHarness.Run("tap #" + path, "wait 500");
        }

        [Fact]
        public void SideMenuItemsOpenWhatTheyName()
        {
            LogIn();
            TapMenuItem("Settings");
            Assert.IsType<Views.Profile.SettingPopup>(AppHarness.Top());
            ClearPopups();
            TapMenuItem("My Account");
            Assert.IsType<ProfileWebView>(AppHarness.Top());
            ClearPopups();
            TapMenuItem("Feedback");
            Assert.IsType<Views.Profile.SendFeedback>(AppHarness.Top());
            ClearPopups();
            TapMenuItem("Logout");
            Assert.Contains("Do you really want to Logout?", AppHarness.Screen());
            ClearPopups();
        }

        [Fact]
        public void GameSettingsWriteTheBetBarPresetsAndResetPutsDefaultsBack()
        {
            LogIn();
            TapMenuItem("Settings");
            // Items are chosen by index, so index 3 depends on the order of the settings list.
            AppHarness.Run("pick SettingsMenu 3", "wait 300");
            Assert.IsType<Views.Profile.GameSettingPopupPage>(AppHarness.Top());
            // Sets pre-flop button 1 to Big Blind at 5 and post-flop button 4 to percent of pot at
            // 60, then saves.
            AppHarness.Run("tap btnPreFlop1", "tap PreF1BigBlind", "slide BigBlind1Slider 5", "tap btnPostFlop4", "tap PostF4PercentPot", "slide PostFlop4Slider 60", "tap lblSaveButton", "wait 300");
            Assert.Equal("Big Blind", SettingsImplementationChanges.PreFlopBtn1);
            Assert.Equal("5", SettingsImplementationChanges.PreRange1);
            Assert.Equal("% of Pot", SettingsImplementationChanges.PostFlopBtn4);
            Assert.Equal("60", SettingsImplementationChanges.PostRange4);
            // Reopens the same page and resets. The checks below expect the defaults Min and 3/4
            // Pot.
            AppHarness.Run("pick SettingsMenu 3", "wait 300", "tap IconReset");
            Assert.Equal("Min", SettingsImplementationChanges.PreFlopBtn1);
            Assert.Equal("3/4 Pot", SettingsImplementationChanges.PostFlopBtn4);
            ClearPopups();
        }

        [Fact]
        public void ThemeAndChatSettingsAreSavedAndResetPutsDefaultsBack()
        {
            LogIn();
            Open(AppHarness.OnUi(() => new Views.Profile.ThemeSettingPopupPage()));
            AppHarness.Run("pick TableItemList 0", "pick BackCardItemList 2", "tap lblSaveButton", "wait 300");
            Assert.Equal("GameTable1", SettingsImplementationChanges.TABLENAME);
            Assert.Equal("backcard3", SettingsImplementationChanges.BACKCARDNAME);
            Open(AppHarness.OnUi(() => new Views.Profile.ThemeSettingPopupPage()));
            // After this tap the table and card back differ from those just saved, so the check
            // shows that the saved values were replaced.
            AppHarness.Run("tap #0.4.0", "wait 300");
            Assert.Equal("GameTable4", SettingsImplementationChanges.TABLENAME);
            Assert.Equal("backcard1", SettingsImplementationChanges.BACKCARDNAME);
            ClearPopups();
            Open(AppHarness.OnUi(() => new Views.Profile.ChatSettingPopup()));
            // The chosen colour and font size are saved. After the reset below, the colour and
            // size differ from these.
            AppHarness.Run("tap DealerChatPicker", "wait 200", "pick ColorItemList 2", "tap FontSizePicker", "tap #0.4.17.0.8", "tap lblSaveButton", "wait 300");
            Assert.Equal("#FFD700", SettingsImplementationChanges.DColor);
            Assert.Equal("Large", SettingsImplementationChanges.ChatFontSizeText);
            Assert.Equal("18", SettingsImplementationChanges.ChatFontSize);
            Open(AppHarness.OnUi(() => new Views.Profile.ChatSettingPopup()));
            AppHarness.Run("tap #0.4.0", "wait 300");
            Assert.Equal("#00ffff", SettingsImplementationChanges.DColor);
            Assert.Equal("12", SettingsImplementationChanges.ChatFontSize);
            ClearPopups();
        }

        [Fact]
        public void BindEmailAsksForACodeAndRefusesAWrongOne()
        {
            // Uses an account with no bound email, so the bind flow starts from an unverified
            // state.
            LogIn("secret3", "unbound@telvivia.test");
            TapMenuItem("Settings");
            AppHarness.Run("pick SettingsMenu 7", "wait 300");
            Assert.IsType<Views.Profile.BindMailBox>(AppHarness.Top());
            Assert.Contains("Verification code sent", Printed("type EmailAddress nora@mail.test", "tap Btn_SendEmailOTP", "wait 500"));
            // Reads the code the server issued for that address through the admin mailbox
            // endpoint.
            string mail = Http.PostAsync(HostApp.Server.BaseUrl + "/admin/mailbox", new StringContent("{\"Email\":\"nora@mail.test\"}", Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
            string code = (string)Newtonsoft.Json.Linq.JObject.Parse(mail)["Code"];
            // Picks a code that is sure to differ from the real one: 222222 if the real code is
            // 111111, otherwise 111111.
            string wrong = code == "111111" ? "222222" : "111111";
            Assert.Contains("Wrong verification code", Printed("type EmailOTP " + wrong, "tap lblSaveButton", "wait 500"));
            Assert.False(App.objMainUserViewModel.IsEmailVerified);
            Assert.Contains("Email verified", Printed("type EmailOTP " + code, "tap lblSaveButton", "wait 500"));
            Assert.True(App.objMainUserViewModel.IsEmailVerified);
            Assert.Contains("Email Verified!!", AppHarness.Screen());
            ClearPopups();
        }

        [Fact]
        public void ProfileFromNicknameShowsDataAndKeepsANewAvatar()
        {
            LogIn();
            AppHarness.Run("tap lblNickname", "wait 500");
            Assert.IsType<Views.Profile.ProfilePage>(AppHarness.Top());
            Assert.Contains("Rank Silver", AppHarness.Screen());
            Assert.Contains("Avatar saved", Printed("pick AvatarList 2", "wait 500"));
            // Closes the modal profile page. The second login then proves the chosen avatar was
            // stored on the server, not only on the screen.
            AppHarness.OnUi(() => Application.Current.MainPage.Navigation.PopModalAsync(false));
            LogIn();
            Assert.Matches("\\[ImgProfile\\] src=http\\S+/avatars/AvatarBlue\\.png", AppHarness.Run("tap lblNickname", "wait 500"));
            AppHarness.OnUi(() => Application.Current.MainPage.Navigation.PopModalAsync(false));
        }

        [Fact]
        public void UpdateDownloadsThePackageShowingItsProgressThenClosesApp()
        {
            LogIn();
            Admin("version", "2.0");
            AppHarness.WaitFor(() => AppHarness.Top() is UpdateAppVersion);
            var update = (UpdateAppVersion)AppHarness.Top();
            // The extra 1500 ms lets the download finish before ClosesApp starts counting exits.
            Assert.True(ClosesApp("tap ImgUpdate", "wait 1500"));
            // Read on the popup itself: the lobby socket the logout closes may put NoInternetPopup on top.
            Assert.Equal("100 %", AppHarness.OnUi(() => update.FindByName<Label>("lblPercentage").Text));
            // Clears the update popup and anything pushed over it, so the next test starts with an
            // empty stack.
            ClearPopups();
        }
    }
}
