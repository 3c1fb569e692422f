// Host stand-in for the Android head, written for this project: the program's start. It does
// what MainActivity does before LoadApplication (settings, server addresses, display figures),
// starts the app and then reads commands, one a line, printing the screen after each.
using System;
using System.IO;
using System.Linq;
using StandInServer;
using Xamarin.Forms;

namespace TelviVia.Host
{
    public static class HostApp
    {
        static readonly object s_lock = new object();
        static bool s_configured;

        /// <summary>The stand-in server started in-process, or null when the environment named one.</summary>
        public static ServerHost Server { get; private set; }

        /// <summary>
        /// Settings path, platform, device stand-ins, the servers' addresses in the app's settings,
        /// and the App.Display* figures of a 720x1280 screen at density 2. Runs once.
        /// </summary>
        public static void Configure()
        {
            lock (s_lock)
            {
                if (s_configured) return;
                if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("TELVIVIA_SETTINGS")))
                    Environment.SetEnvironmentVariable("TELVIVIA_SETTINGS",
                        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".telvivia", "settings.json"));

                HostPlatform.Init();
                DeviceStandIns.Register();
                TelviVia.UtilityClasses.ModCommon.GetMyIPAddress();
                // The Android device's shared pictures folder, where the header's share writes its
                // screenshot before handing it to the share sheet (left as it is where it cannot be made).
                try { Directory.CreateDirectory("/sdcard/Pictures"); } catch (Exception) { }

                // The web API and the game server: an already running pair named by the
                // environment, else the stand-in server started here on free ports of 127.0.0.1.
                string baseUrl = Environment.GetEnvironmentVariable("TELVIVIA_BASEURL");
                string server = Environment.GetEnvironmentVariable("TELVIVIA_SERVER");
                string ip, port;
                if (!string.IsNullOrEmpty(baseUrl) && !string.IsNullOrEmpty(server))
                {
                    int colon = server.LastIndexOf(':');
                    if (colon < 0) throw new ArgumentException("TELVIVIA_SERVER must be host:port");
                    ip = server.Substring(0, colon);
                    port = server.Substring(colon + 1);
                }
                else
                {
                    Server = ServerHost.Start();
                    baseUrl = Server.BaseUrl;
                    ip = "127.0.0.1";
                    port = Server.TcpPort.ToString();
                }
                var settings = Plugin.Settings.CrossSettings.Current;
                settings.AddOrUpdateValue("BaseURL", baseUrl);
                settings.AddOrUpdateValue("ServerIP", ip);
                settings.AddOrUpdateValue("ServerPort", port);

                // MainActivity's figures for 720x1280 pixels at density 2: no system bar below the
                // full-screen window, and the "width <= 720, height >= 1200, density >= 2" branch.
                App.DisplayScreenWidth = 720;
                App.DisplayScreenHeight = 1280;
                App.DSF = 2;
                App.BarHeight = 0;
                App.DisplayScaleX = 1.35f;
                App.DisplayScaleY = 1.4f;
                // MainActivity does not set App.DisplayScale; it stays as the app initialises it.

                s_configured = true;
            }
        }

        /// <summary>Configures the host if needed, then creates and starts the app on the UI thread.</summary>
        public static App Start()
        {
            Configure();
            ForgetEarlierStart();
            return HostScreen.StartApplication(() => new App());
        }

        /// <summary>
        /// A start is a fresh process: the popups and message subscriptions of an App started
        /// earlier in this process (tests start several) are dropped.
        /// </summary>
        static void ForgetEarlierStart()
        {
            foreach (var page in Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Reverse())
            {
                // The earlier App may still be closing one of them itself.
                try { Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(page).GetAwaiter().GetResult(); }
                catch (InvalidOperationException) { }
            }
            typeof(MessagingCenter).GetMethod("ClearSubscribers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)?.Invoke(null, null);
        }

        public static void Stop()
        {
            try { Server?.Stop(); } catch { }
            Server = null;
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                HostApp.Start();
            }
            catch (Exception ex)
            {
                HostPlatform.ReportError(ex);
                HostApp.Stop();
                HostPlatform.Exit(1);
                return 1;
            }
            HostCommands.ShowScreen();
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!HostCommands.Execute(line)) break;
            HostApp.Stop();
            HostPlatform.Exit(0);
            return 0;
        }
    }
}
