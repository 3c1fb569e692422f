/*
 * Holds the logged-in player for the whole app. SetPlayerData copies the login answer into these
 * properties and mirrors some flags into ModCommon; ConnectLobbySocket then announces the player
 * on the lobby socket using UserEmail and UserId, so SetPlayerData must run first.
 * ProcessLobbyCommands splits what the socket sends into tab-separated lines and updates balances
 * or raises popups. When the socket drops, a NoInternetPopup shows and ReconnectLobbySocket
 * retries every two seconds until it connects or the server has logged the player out.
 * CloseSocketConnection unhooks the handlers before closing, so a deliberate close starts no
 * reconnect.
 */
using System;
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using TelviVia.Models;
using TelviVia.UtilityClasses;
using Xamarin.Forms;

namespace TelviVia.ViewModels.Lobby
{
    /// <summary>
    /// The logged-in player: the data the login answer gives, the balances the lobby socket
    /// keeps up to date, and the lobby socket itself.
    /// </summary>
    public class MainUserViewModel : ChangePropertyClass
    {
        #region Properties
        private string _UserEmail; public string UserEmail { get { return _UserEmail; } set { SetProperty(ref _UserEmail, value); } }
        /// <summary>
        /// The password typed at login is stored here in memory; it isn't read from the login
        /// answer.
        /// </summary>
        public string Password { get; set; }
        public string UserId { get; set; }
        /// <summary>
        /// Defaults to 1 because the login request sends SkinID before any login answer has set it.
        /// </summary>
        public int SkinID { get; set; } = 1;
        public bool IsPlayMoneyUser { get; set; }
        public bool IsPromoUser { get; set; }
        public bool IsEmailVerified { get; set; }
        public bool IsDirectLogin { get; set; } = true;
        /// <summary>
        /// Set by ConnectLobbySocket and cleared by CloseSocketConnection.
        /// </summary>
        public AsyncSocketClient objAsyncSocketClient { get; set; }

        /// <summary>
        /// Raised with the text of an administrator's message from the lobby socket.
        /// </summary>
        public event Action<string> DisplayAdminMessages;

        private string _ScreenName; public string ScreenName { get { return _ScreenName; } set { SetProperty(ref _ScreenName, value); } }
        private string _MTTRank; public string MTTRank { get { return _MTTRank; } set { SetProperty(ref _MTTRank, value); } }
        private string _VIPLevel; public string VIPLevel { get { return _VIPLevel; } set { SetProperty(ref _VIPLevel, value); } }
        private double _TotalPoints; public double TotalPoints { get { return _TotalPoints; } set { SetProperty(ref _TotalPoints, value); } }
        /// <summary>
        /// PlayerCount and TableCount only mirror these two values, so each setter also
        /// re-announces its mirror.
        /// </summary>
        private int _NOPlayers; public int NOPlayers { get { return _NOPlayers; } set { SetProperty(ref _NOPlayers, value); OnPropertyChanged(nameof(PlayerCount)); } }
        private int _NOTables; public int NOTables { get { return _NOTables; } set { SetProperty(ref _NOTables, value); OnPropertyChanged(nameof(TableCount)); } }
        public int PlayerCount { get { return NOPlayers; } }
        public int TableCount { get { return NOTables; } }
        private double _PrizePool; public double PrizePool { get { return _PrizePool; } set { SetProperty(ref _PrizePool, value); } }
        private double _BadBeatJackPot; public double BadBeatJackPot { get { return _BadBeatJackPot; } set { SetProperty(ref _BadBeatJackPot, value); } }
        /// <summary>
        /// PlayerChipDisplay picks between the real and play chip values, so both chip setters
        /// re-announce it.
        /// </summary>
        private double _PlayerChip; public double PlayerChip { get { return _PlayerChip; } set { SetProperty(ref _PlayerChip, value); OnPropertyChanged(nameof(PlayerChipDisplay)); } }
        private double _PlayerPlayChip; public double PlayerPlayChip { get { return _PlayerPlayChip; } set { SetProperty(ref _PlayerPlayChip, value); OnPropertyChanged(nameof(PlayerChipDisplay)); } }
        private double _PlayerTourneyChips; public double PlayerTourneyChips { get { return _PlayerTourneyChips; } set { SetProperty(ref _PlayerTourneyChips, value); } }
        private double _VIPChips; public double VIPChips { get { return _VIPChips; } set { SetProperty(ref _VIPChips, value); } }
        private ImageSource _ProfileImageSource; public ImageSource ProfileImageSource { get { return _ProfileImageSource; } set { SetProperty(ref _ProfileImageSource, value); } }
        private bool _isBackBtnVisible; public bool isBackBtnVisible { get { return _isBackBtnVisible; } set { SetProperty(ref _isBackBtnVisible, value); } }
        /// <summary>
        /// The player's open and watched tables, as the active-tables page last counted them.
        /// </summary>
        private int _ActiveTableCount; public int ActiveTableCount { get { return _ActiveTableCount; } set { SetProperty(ref _ActiveTableCount, value); } }

        /// <summary>
        /// The balance the header shows: real chips for real money, play chips for play money.
        /// </summary>
        public string PlayerChipDisplay
        {
            // Uses N2 with the invariant culture, so 1234.5 shows as "1,234.50". IsPlayMoneyUser
            // is a plain property, so the display is re-announced only when one of the chip values
            // changes.
            get { return (IsPlayMoneyUser ? PlayerPlayChip : PlayerChip).ToString("N2", CultureInfo.InvariantCulture); }
        }
        #endregion

        #region Login data
        /// <summary>
        /// Takes the player's data from the web API's login answer.
        /// </summary>
        public void SetPlayerData(JObject data)
        {
            // Every key is read with a direct cast. The login answer must carry each of them with
            // a value of the matching type.
            UserId = (string)data["UserId"];
            UserEmail = (string)data["UserEmail"];
            SkinID = (int)data["SkinID"];
            IsPlayMoneyUser = (bool)data["IsPlayMoneyUser"];
            IsPromoUser = (bool)data["IsPromoUser"];
            IsEmailVerified = (bool)data["IsEmailVerified"];
            ScreenName = (string)data["ScreenName"];
            MTTRank = (string)data["MTTRank"];
            VIPLevel = (string)data["VIPLevel"];
            TotalPoints = (double)data["TotalPoints"];
            NOPlayers = (int)data["NOPlayers"];
            NOTables = (int)data["NOTables"];
            PrizePool = (double)data["PrizePool"];
            BadBeatJackPot = (double)data["BadBeatJackPot"];
            PlayerChip = (double)data["PlayerChip"];
            PlayerPlayChip = (double)data["PlayerPlayChip"];
            PlayerTourneyChips = (double)data["PlayerTourneyChips"];
            VIPChips = (double)data["VIPChips"];
            string profileImage = (string)data["ProfileImage"];
            // An empty or missing image name falls back to the bundled User.png. Anything else is
            // parsed with new Uri, which needs an absolute address.
            ProfileImageSource = string.IsNullOrEmpty(profileImage) ? ImageSource.FromFile("User.png") : ImageSource.FromUri(new Uri(profileImage));
            // These flags are copied into ModCommon so that code without this instance can read
            // them.
            ModCommon.IsPlayMoneyUser = IsPlayMoneyUser;
            ModCommon.IsChatBan = (bool)data["IsChatBan"];
            ModCommon.BlockTableChat = (string)data["BlockTableChat"];
            ModCommon.AllowWatcherChat = (string)data["AllowWatcherChat"];
        }
        #endregion

        #region Lobby socket
        /// <summary>
        /// Opens the lobby socket and announces the player on it.
        /// </summary>
        public bool ConnectLobbySocket()
        {
            // Element 0 is the server address as text and element 1 is the port as text.
            string[] serverip = ModCommon.GetLobbyServerIPPort();
            // Each call builds a new client and overwrites the field. IPAddress.Parse and
            // Convert.ToInt32 throw on text they can't read.
            objAsyncSocketClient = new AsyncSocketClient(IPAddress.Parse(serverip[0]), Convert.ToInt32(serverip[1]), true);
            // On failure the unconnected client stays in the field with no handlers hooked;
            // ReconnectLobbySocket unhooks nothing from it and simply tries again.
            if (!objAsyncSocketClient.Connected)
            {
                return false;
            }
            // Handlers are hooked only after the socket is connected, so a failed attempt leaves
            // none behind.
            objAsyncSocketClient.OnCommandReceived += ProcessLobbyCommands;
            objAsyncSocketClient.OnDisconnected += OnLobbySocketDisconnected;
            // The login line uses the same framing the server's lines arrive in: tab-separated
            // fields ending with a newline.
            objAsyncSocketClient.SendCommand.Execute(string.Format("LOBBYLOGIN\t{0}\t{1}\n", UserEmail, UserId));
            return true;
        }

        private void ProcessLobbyCommands(string received)
        {
            // One receive may hold several lines. Removing \r makes CRLF and LF endings split the
            // same way, and blank pieces, such as the one after a trailing newline, are skipped.
            foreach (string line in received.Replace("\r", "").Split('\n'))
            {
                if (string.IsNullOrWhiteSpace(line))
                {
                    continue;
                }
                // Element 0 is the command name and the rest are its arguments, in the server's
                // order.
                string[] objparam = line.Split('\t');
                // The try is per line, so one bad line is logged and the lines after it are still
                // handled.
                try
                {
                    switch (objparam[0])
                    {
                        case "CREDITINFO":
                            // For "CREDITINFO\t150.25\t5000\t0\t20" this sets the real chips to
                            // 150.25, the play chips to 5000, the tourney chips to 0 and the VIP
                            // chips to 20. The invariant culture means the dot is always the
                            // decimal mark. The parsing runs inside the queued block on the main
                            // thread.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                PlayerChip = double.Parse(objparam[1], CultureInfo.InvariantCulture);
                                PlayerPlayChip = double.Parse(objparam[2], CultureInfo.InvariantCulture);
                                PlayerTourneyChips = double.Parse(objparam[3], CultureInfo.InvariantCulture);
                                VIPChips = double.Parse(objparam[4], CultureInfo.InvariantCulture);
                            });
                            break;
                        case "STARTTOURNAMENT":
                            // The whole field array is passed on; that handler reads the
                            // tournament's fields itself.
                            Views.GlobalTournaments.AutoPopupTournament.OnTournamentStarted(objparam);
                            break;
                        case "ADMINMESSAGE":
                            Device.BeginInvokeOnMainThread(() => DisplayAdminMessages?.Invoke(objparam[1]));
                            break;
                        case "LOGOUT":
                        case "KICKED":
                            // The flag is set before the instance check, so even an instance that
                            // is no longer the app's current user stops reconnecting.
                            IsLoggedOutByServer = true;
                            // The command name is copied to a local so the queued lambda tells
                            // LogoutPopup whether this was a logout or a kick.
                            string fromCase = objparam[0];
                            // Only the app's current user shows the popup; this break leaves the
                            // switch.
                            if (App.objMainUserViewModel != this)
                            {
                                break;
                            }
                            Device.BeginInvokeOnMainThread(() => PopupNavigation.Instance.PushAsync(new Views.CommanPages.LogoutPopup(fromCase)));
                            break;
                        case "NEWVERSION":
                            Device.BeginInvokeOnMainThread(() => PopupNavigation.Instance.PushAsync(new Views.CommanPages.UpdateAppVersion("UPDATE")));
                            break;
                        case "MAINTENANCE":
                            Device.BeginInvokeOnMainThread(() => PopupNavigation.Instance.PushAsync(new Views.CommanPages.UpdateAppVersion("MAINTANANCE")));
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // The raw line is logged with the error, so the failing command can be seen.
                    ModCommon.TraceLog("Error MainUserViewModel-ProcessLobbyCommands " + line + " " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Set when the server logs the player out or kicks them: the lost socket is then not reopened.
        /// </summary>
        public bool IsLoggedOutByServer { get; set; }
        private Views.CommanPages.NoInternetPopup ObjNoInternetPopup;

        /// <summary>
        /// The lobby socket dropped: NoInternetPopup shows until the socket is open again.
        /// </summary>
        private void OnLobbySocketDisconnected(System.Net.Sockets.SocketAsyncEventArgs args)
        {
            // Nothing happens after a server logout or for a replaced instance, so neither of them
            // starts a retry loop.
            if (IsLoggedOutByServer || App.objMainUserViewModel != this)
            {
                return;
            }
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // The popup is pushed only once per outage. Another disconnect while it is
                    // still up reuses it.
                    if (ObjNoInternetPopup == null)
                    {
                        ObjNoInternetPopup = new Views.CommanPages.NoInternetPopup();
                        await PopupNavigation.Instance.PushAsync(ObjNoInternetPopup);
                    }
                    // Device.StartTimer keeps calling ReconnectLobbySocket every two seconds for
                    // as long as it returns true.
                    Device.StartTimer(TimeSpan.FromSeconds(2), ReconnectLobbySocket);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error MainUserViewModel-OnLobbySocketDisconnected " + ex.Message);
                }
            });
        }

        private bool ReconnectLobbySocket()
        {
            try
            {
                if (objAsyncSocketClient == null || IsLoggedOutByServer)
                {
                    return false;
                }
                // The old client's handlers are removed first, because ConnectLobbySocket hooks
                // them onto the new client and a later drop of the old one must not reach them.
                objAsyncSocketClient.OnCommandReceived -= ProcessLobbyCommands;
                objAsyncSocketClient.OnDisconnected -= OnLobbySocketDisconnected;
                if (!ConnectLobbySocket())
                {
                    // Returning true keeps the timer running, so the next attempt comes two
                    // seconds later.
                    return true;
                }
                // The popup is removed only if it is still on the popup stack.
                if (ObjNoInternetPopup != null && System.Linq.Enumerable.Contains(PopupNavigation.Instance.PopupStack, ObjNoInternetPopup))
                {
                    PopupNavigation.Instance.RemovePageAsync(ObjNoInternetPopup);
                }
                // Cleared so the next outage pushes a fresh popup.
                ObjNoInternetPopup = null;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel-ReconnectLobbySocket " + ex.Message);
            }
            // Returning false stops the timer, whether the reconnect succeeded, the player was
            // logged out, or an exception was logged.
            return false;
        }

        /// <summary>
        /// Tells the lobby server that the player logs out.
        /// </summary>
        public Task SendLogout()
        {
            // With no socket nothing is sent. The method always returns a completed task.
            objAsyncSocketClient?.SendCommand.Execute(string.Format("LOGOUT\t{0}\n", UserEmail));
            return Task.CompletedTask;
        }

        public void CloseSocketConnection()
        {
            if (objAsyncSocketClient != null)
            {
                // The handlers come off before Disconnect, so a disconnect raised by this close
                // never reaches OnLobbySocketDisconnected and starts retrying.
                objAsyncSocketClient.OnCommandReceived -= ProcessLobbyCommands;
                objAsyncSocketClient.OnDisconnected -= OnLobbySocketDisconnected;
                objAsyncSocketClient.Disconnect();
                objAsyncSocketClient = null;
            }
        }
        #endregion

        #region Daily reward (read by the Android NativeImage renderer)
        /// <summary>
        /// Either one stops the spinning of the current day's reward image.
        /// </summary>
        public bool IsFreeChipsTaken { get; set; }
        public bool IsFreeChipPopupClosed { get; set; }
        #endregion
    }
}
