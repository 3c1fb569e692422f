using System.Linq;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using TelviVia.Host;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelviVia.Tests
{
    /// <summary>
    /// Starts the app in the host against the stand-in server (one server for the whole run,
    /// settings in a temporary file) and drives it with the host's commands.
    /// </summary>
    public static class AppHarness
    {
        static AppHarness()
        {
            string folder = Path.Combine(Path.GetTempPath(), "telvivia-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("TELVIVIA_SETTINGS", Path.Combine(folder, "settings.json"));
            HostApp.Configure();
        }

        /// <summary>The times the app asked the host to close (ICloseApplication, QuitApplication).</summary>
        public static int Exits;

        /// <summary>
        /// Before any test: the app's close is counted, not obeyed, so a close that comes late
        /// (queued on the UI thread) can't end the test process.
        /// </summary>
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void CountExits()
        {
            HostPlatform.Exit = code => Interlocked.Increment(ref Exits);
        }

        /// <summary>
        /// A new App, as at the program's start.
        /// </summary>
        public static App Start()
        {
            return HostApp.Start();
        }

        /// <summary>
        /// A new App logged in through its login page, on the lobby's home tab (the notification
        /// banners that the lobby opens for a real-money player closed). The earlier app's lobby
        /// socket goes first, so its LOGOUT or lost connection can't reach this app's popups.
        /// </summary>
        public static void LogIn(string email, string password)
        {
            OnUi(() =>
            {
                App.objMainUserViewModel?.CloseSocketConnection();
                // and its tables' sockets, as the closing app would: the server lets their seats go.
                foreach (Page table in TelviVia.UtilityClasses.ModCommon.ActiveGameList.Values.OfType<Page>())
                    (table.BindingContext as TelviVia.ViewModels.GameTables.GameTablesViewModel)?.CloseSocketConnection();
                return true;
            });
            TelviVia.UtilityClasses.SettingsImplementationChanges.IsRememberMe = false;
            TelviVia.UtilityClasses.SettingsImplementationChanges.App_Id = string.Empty;
            Start();
            Run("type txtEmail " + email, "type txtPassword " + password, "tap btnLogin");
            WaitFor(() => Application.Current.MainPage is NavigationPage nav && nav.CurrentPage is TelviVia.Views.Lobby.MainTabPage);
            if (!TelviVia.UtilityClasses.ModCommon.IsPlayMoneyUser)
            {
                WaitFor(() => Top() is TelviVia.Views.CommanPages.NotificationBaners);
                Run("back");
            }
            WaitFor(() => Top() is TelviVia.Views.Home.HomeLobby);
        }

        /// <summary>Leaves every open table (a turn answered first) and waits until no popup is left.</summary>
        public static void LeaveTables()
        {
            WaitFor(() =>
            {
                string screen = Screen();
                Run(Top() is TelviVia.Views.CocossharpGameTable.POPUPPAGES.TableExitPopup ? "tap ImgExit"
                    : screen.Contains("Button [btnCheck]") ? "tap btnCheck" : screen.Contains("Button [btnCall]") ? "tap btnCall" : "tap btnClose");
                return TelviVia.UtilityClasses.ModCommon.ActiveGameList.Count == 0;
            }, 30000);
            WaitFor(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count == 0);
        }

        /// <summary>
        /// Runs host commands and returns the screen that the last one leaves.
        /// </summary>
        public static string Run(params string[] commands)
        {
            foreach (string command in commands)
            {
                HostCommands.Execute(command);
            }
            return Screen();
        }

        public static string Screen()
        {
            HostPlatform.WaitIdle();
            return HostPlatform.RunOnUi(HostScreen.Render);
        }

        public static T OnUi<T>(Func<T> func)
        {
            return HostPlatform.RunOnUi(func);
        }

        /// <summary>
        /// Waits until the condition, checked on the UI thread, holds.
        /// </summary>
        public static void WaitFor(Func<bool> condition, int timeoutMs = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!HostPlatform.RunOnUi(condition))
            {
                if (watch.ElapsedMilliseconds >= timeoutMs)
                    Assert.Fail("timed out waiting; the screen:\n" + Screen());
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// The innermost page on top: popup, modal or the current page of MainPage.
        /// </summary>
        public static Page Top()
        {
            return HostPlatform.RunOnUi(HostScreen.TopPage);
        }
    }
}
