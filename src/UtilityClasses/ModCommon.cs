using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace TelviVia.UtilityClasses
{
    /// <summary>
    /// App-wide state and helpers shared by the pages: the server addresses (read from the
    /// settings), the logged-in player's flags and the trace log.
    /// </summary>
    public static class ModCommon
    {
        #region Properties
        public static string DeviceIMEI = string.Empty;
        public static bool IsAppActive = false;
        public static bool IsPlayMoneyUser = false;
        public static bool IsGameTableOpen = false;
        public static string MyIPAddress = "127.0.0.1";
        public static string CurrentDevice { get { return Device.RuntimePlatform; } }
        /// <summary>
        /// The running tournaments the player is registered in and has not joined yet; the
        /// join popup (AutoPopupTournament) lists them.
        /// </summary>
        public static System.Collections.ObjectModel.ObservableCollection<Models.RunningTourney> RunningTourneyList = new System.Collections.ObjectModel.ObservableCollection<Models.RunningTourney>();

        /// <summary>
        /// Root URL of the web site: its pages are under it and DataService posts to BaseURL + "/api/" + function name.
        /// </summary>
        public static string BaseURL
        {
            get { return SettingsImplementationChanges.BaseURL; }
        }

        /// <summary>
        /// Address of the lobby socket, which is also the game server's.
        /// </summary>
        public static string[] GetLobbyServerIPPort()
        {
            return new string[] { SettingsImplementationChanges.ServerIP, SettingsImplementationChanges.ServerPort };
        }

        /// <summary>
        /// Game server address for a game type, as {ip, port}.
        /// </summary>
        public static string[] GetServerIPPort(GameType gameType)
        {
            return GetLobbyServerIPPort();
        }
        #endregion

        #region Methods
        public static void TraceLog(string message)
        {
            try
            {
                System.Diagnostics.Debug.WriteLine(message);
                string path = Environment.GetEnvironmentVariable("TELVIVIA_TRACE");
                if (!string.IsNullOrEmpty(path))
                {
                    System.IO.File.AppendAllText(path, DateTime.Now.ToString("HH:mm:ss.fff ") + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }

        public static void ConsoleWriteLine(string message)
        {
            TraceLog(message);
        }

        /// <summary>
        /// A random string of letters and digits, made fresh at each call.
        /// </summary>
        public static string GetRandomString()
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            Random random = new Random();
            char[] value = new char[8];
            for (int i = 0; i < value.Length; i++)
            {
                value[i] = chars[random.Next(chars.Length)];
            }
            return new string(value);
        }

        public static async Task ClosePopupPage()
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-ClosePopupPage " + ex.Message);
            }
        }
        #endregion
    }
}
