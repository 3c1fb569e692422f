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
        public static bool IsIOSApproved = false;
        public static string IOSDownloadLink = string.Empty;

        /// <summary>
        /// Where the new version's package is downloaded from.
        /// </summary>
        public static string UpdateURL
        {
            get { return BaseURL + "/app"; }
        }

        public static string CurrentVersion
        {
            get { return DependencyService.Get<TelviVia.Models.AppVersionBuild>()?.GetVersionNumber() ?? string.Empty; }
        }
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

        #region Lobby
        /// <summary>
        /// The open game tables, keyed by tableid or "Tournamentid-tableid".
        /// </summary>
        public static Dictionary<string, object> ActiveGameList = new Dictionary<string, object>();
        public static int MaxTableOpenCount = 4;

        /// <summary>
        /// Hands a tapped table row to the multi-table host (MainTabPage subscribes it).
        /// </summary>
        public static TelviVia.Views.Lobby.ObjInvokeGameTable ImplemultiTable = new TelviVia.Views.Lobby.ObjInvokeGameTable();

        /// <summary>
        /// A number as text with thousands separators ("12480.75" → "12,480.75"); other text as it is.
        /// </summary>
        public static string GetCommaSeparatedValue(string value)
        {
            try
            {
                decimal number;
                if (decimal.TryParse(value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out number))
                {
                    return number.ToString("#,0.##", System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-GetCommaSeparatedValue " + ex.Message);
            }
            return value;
        }

        /// <summary>
        /// Asks for the game page's loading popup (whoever hosts the game tab shows it).
        /// </summary>
        public static Task ShowGamePageLoading()
        {
            try
            {
                MessagingCenter.Send<App>((App)Application.Current, "AddGameLoadingPage");
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-ShowGamePageLoading " + ex.Message);
            }
            return Task.CompletedTask;
        }
        #endregion

        /// <summary>
        /// Drops the app-wide MessagingCenter subscriptions before the app closes.
        /// </summary>
        public static void UnsubscribeMessage()
        {
            try
            {
                MessagingCenter.Unsubscribe<App>(Application.Current, "SetMenuOptionTabActive");
                MessagingCenter.Unsubscribe<App>(Application.Current, "LoadValuesAfterLogin");
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-UnsubscribeMessage " + ex.Message);
            }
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

        #region Game table
        /// <summary>
        /// "Y" lets a seated player top up with the whole balance when it is below the table's minimum.
        /// </summary>
        public static string allowBelowMinRealodCredit = "N";

        /// <summary>
        /// A number in short form: 1500 gives "1.5K", 2000000 gives "2M".
        /// </summary>
        public static string ToKMB(double num)
        {
            if (num >= 1000000000)
                return (num / 1000000000D).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "B";
            if (num >= 1000000)
                return (num / 1000000D).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "M";
            if (num >= 1000)
                return (num / 1000D).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "K";
            return num.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion

        #region Platform head (MainActivity)
        /// <summary>
        /// Set once the head has started its periodic garbage collection.
        /// </summary>
        public static bool IsGarbageCollectorCall = false;

        /// <summary>
        /// Set by the head when the player has answered the location permission request.
        /// </summary>
        public static bool isCheckedLocationPermission = false;

        /// <summary>
        /// Takes the device's address from the platform into MyIPAddress (sent on joining tables and cashier calls).
        /// </summary>
        public static void GetMyIPAddress()
        {
            try
            {
                TelviVia.Models.IIPAddressManager ipManager = DependencyService.Get<TelviVia.Models.IIPAddressManager>();
                if (ipManager != null)
                {
                    MyIPAddress = ipManager.GetIPAddress();
                }
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-GetMyIPAddress " + ex.Message);
            }
        }
        #endregion

        /// <summary>The face-card deck the table draws, taken from the saved theme.</summary>
        public static string FaceCardDeck = SettingsImplementationChanges.CARDDECK;

        /// <summary>Takes the saved face-card deck into use (theme settings).</summary>
        public static void SetFaceCard()
        {
            try
            {
                FaceCardDeck = SettingsImplementationChanges.CARDDECK;
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-SetFaceCard " + ex.Message);
            }
        }
        #region Hand history and replayer
        /// <summary>
        /// The hands the replayer's filter found; previous/next hand walk this list.
        /// </summary>
        public static List<TelviVia.Models.HandVisualizerDataList> ObjHandVisualizerList = new List<TelviVia.Models.HandVisualizerDataList>();

        /// <summary>
        /// The game types offered by the replayer's filter (GetGameList fills it once).
        /// </summary>
        public static TelviVia.Models.GameTypeListData ObjGameTypeList;

        /// <summary>
        /// Loads the game types from the server into ObjGameTypeList; it stays null on failure.
        /// </summary>
        public static async Task GetGameList()
        {
            try
            {
                var strResult = await TelviVia.WebCall.WebServiceCall.GetDataFromAPI("GetGameList", new TelviVia.Models.CommonFilter());
                ObjGameTypeList = Newtonsoft.Json.JsonConvert.DeserializeObject<TelviVia.Models.GameTypeListData>(strResult);
            }
            catch (Exception ex)
            {
                TraceLog("Error ModCommon-GetGameList " + ex.Message);
            }
        }

        /// <summary>
        /// A card number of the table's lines (0..51: suit * 13 + rank, rank 0 the deuce, suits
        /// clubs, diamonds, hearts, spades) as its image in the chosen deck: the deck's name, "_" and
        /// the card, as the deck's thumbnail is named (facecards1_thumb), e.g. 51 "facecards1_As"; a
        /// face-down or missing card (-2, -1) as the back of the card.
        /// </summary>
        public static string GetDeckCard(int CardNo)
        {
            if (CardNo < 0 || CardNo > 51)
                return SettingsImplementationChanges.BACKCARDNAME;
            return FaceCardDeck + "_" + "23456789TJQKA"[CardNo % 13].ToString() + "cdhs"[CardNo / 13].ToString();
        }

        /// <summary>
        /// A hole card as the table's tab shows it (the small card images): the deck card's name
        /// with "m" before it; the card back when the card is not known.
        /// </summary>
        public static string GetMultiTabCard(int CardNo)
        {
            return CardNo < 0 || CardNo > 51 ? TelviVia.Models.GameTableCard.BLANKIMAGE : "m" + GetDeckCard(CardNo);
        }

        /// <summary>
        /// "Y" writes the table's pre-play steps to the trace log.
        /// </summary>
        public static string isPrintLogs = "N";
        /// <summary>
        /// Chat limits from the login answer (MainUserViewModel.SetPlayerData): the player banned
        /// from chat, "Y" when seated players may not chat, "N" when watchers may not.
        /// </summary>
        public static bool IsChatBan = false;
        public static string BlockTableChat = "N";
        public static string AllowWatcherChat = "Y";
        #endregion
    }
}
