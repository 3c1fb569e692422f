/*
 * Covers the login page from a fresh start. ForgetLogin clears the remember-me setting and the
 * stored App_Id before each Start, which makes Start show the login page rather than log straight
 * in. LogIn types the credentials and, if asked, toggles remember me before tapping the login
 * button. The tests check that the lobby opens with the player's data and a connected socket, that
 * bad input is refused, that a remembered login skips the page at the next start, and that a newly
 * registered play-money account can log in.
 */
using TelviVia.Host;
using TelviVia.UtilityClasses;
using TelviVia.Views.IPhone;
using TelviVia.Views.LOGIN;
using TelviVia.Views.Lobby;
using Xamarin.Forms;
using Xunit;

namespace TelviVia.Tests
{
    public class LoginTests
    {
        private static void ForgetLogin()
        {
            SettingsImplementationChanges.IsRememberMe = false;
            SettingsImplementationChanges.App_Id = string.Empty;
        }

        private static void LogIn(string email, string password, bool rememberMe)
        {
            AppHarness.Run("type txtEmail " + email, "type txtPassword " + password);
            if (rememberMe)
            {
                // The toggle has to come before the login tap, because the choice is taken when
                // login runs.
                AppHarness.Run("toggle chkRememberMe");
            }
            AppHarness.Run("tap btnLogin");
        }

        [Fact]
        public void StartShowsLoginPage()
        {
            ForgetLogin();
            AppHarness.Start();
            Assert.IsType<LoginPage>(AppHarness.Top());
        }

        [Fact]
        public void LoginOpensLobbyWithPlayerDataAndSocket()
        {
            ForgetLogin();
            AppHarness.Start();
            int loadMessages = 0;
            // Subscribing before login counts every "LoadValuesAfterLogin" message, and the test
            // expects exactly one.
            MessagingCenter.Subscribe<App>(this, "LoadValuesAfterLogin", sender => loadMessages++);
            LogIn("real@telvivia.test", "secret1", false);
            AppHarness.WaitFor(() => Application.Current.MainPage is NavigationPage nav && nav.CurrentPage is MainTabPage);
            // Unsubscribed straight away so the counter does not pick up logins in later tests.
            MessagingCenter.Unsubscribe<App>(this, "LoadValuesAfterLogin");

            Assert.Equal(1, loadMessages);
            Assert.Equal("RealRon", App.objMainUserViewModel.ScreenName);
            Assert.False(App.objMainUserViewModel.IsPlayMoneyUser);
            Assert.False(ModCommon.IsPlayMoneyUser);
            Assert.True(App.objMainUserViewModel.objAsyncSocketClient.Connected);
            // The balance the server holds (tables played earlier in the run move it from the seed's 5000).
            AppHarness.WaitFor(() => { lock (HostApp.Server.State.Sync) return App.objMainUserViewModel.PlayerChip == (double)HostApp.Server.State.FindAccount("real@telvivia.test").RealChips; });
        }

        [Fact]
        public void WrongPasswordAndEmptyEmailAreRefused()
        {
            ForgetLogin();
            AppHarness.Start();
            LogIn("real@telvivia.test", "wrong", false);
            Assert.Contains("Invalid email or password", AppHarness.Screen());
            Assert.IsType<LoginPage>(AppHarness.Top());

            // The trailing space types an empty email, which the page refuses.
            AppHarness.Run("type txtEmail ", "tap btnLogin");
            Assert.Contains("Please enter email", AppHarness.Screen());
            Assert.IsType<LoginPage>(AppHarness.Top());
        }

        [Fact]
        public void RememberMeLogsInDirectlyAtNextStart()
        {
            ForgetLogin();
            AppHarness.Start();
            LogIn("play@telvivia.test", "secret2", true);
            AppHarness.WaitFor(() => Application.Current.MainPage is NavigationPage);

            // This second Start comes without ForgetLogin, so the remembered play-money login goes
            // straight to MainTabPage.
            AppHarness.Start();
            AppHarness.WaitFor(() => Application.Current.MainPage is NavigationPage nav && nav.CurrentPage is MainTabPage);
            Assert.Equal("play@telvivia.test", App.objMainUserViewModel.UserEmail);
            Assert.True(ModCommon.IsPlayMoneyUser);
        }

        [Fact]
        public void RegisteredPlayMoneyAccountLogsIn()
        {
            ForgetLogin();
            AppHarness.Start();
            AppHarness.Run("tap btnRegister");
            Assert.IsType<IPhoneRegister>(AppHarness.Top());
            // Accepting the terms comes before the register tap. Registration then returns to the
            // login page.
            AppHarness.Run("type Email newbie@telvivia.test", "type txt_Password secret3", "tap AcceptBtn", "tap Btn_RegisterUser");
            AppHarness.WaitFor(() => AppHarness.Top() is LoginPage);

            LogIn("newbie@telvivia.test", "secret3", false);
            AppHarness.WaitFor(() => Application.Current.MainPage is NavigationPage);
            // The new account's screen name is the part of its email before the @.
            Assert.Equal("newbie", App.objMainUserViewModel.ScreenName);
            Assert.True(App.objMainUserViewModel.IsPlayMoneyUser);
            // The home card names a play-money player by the email.
            AppHarness.WaitFor(() => AppHarness.Screen().Contains("Label [lblUsername] \" newbie@telvivia.test\""));
        }
    }
}
