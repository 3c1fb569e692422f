// Stand-in server for the app's web API, written for this project. The app posts the JSON of a
// filter object to {BaseUrl}/api/{FunctionName}; the answer is the JSON text the caller parses. Every
// answer is computed from the server's state and the request. Also POST /admin/{message|kick|
// version|maintenance} (for tests and manual runs, not part of the app's API), which pushes a line
// to a player's lobby connection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    public class WebApi
    {
        readonly ServerState state;
        readonly GameServer game;
        readonly HttpListener listener = new HttpListener();
        public int Port { get; private set; }
        ProfileApi profile;

        public WebApi(ServerState state, GameServer game)
        {
            this.state = state;
            this.game = game;
            profile = new ProfileApi(state);
        }

        public void Start(int port)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Port = port;
            profile.SiteRoot = "http://127.0.0.1:" + port;
            Task.Run(AcceptLoop);
        }

        public void Stop()
        {
            try { listener.Stop(); listener.Close(); } catch (Exception) { }
        }

        async Task AcceptLoop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await listener.GetContextAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            int status = 200;
            string answer;
            if (Downloads.TryServe(ctx, state)) return;
            try
            {
                string body;
                using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
                    body = reader.ReadToEnd();
                string[] segments = ctx.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
                JObject request = string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);

                if (segments.Length == 2 && segments[0] == "admin")
                {
                    answer = Admin(segments[1], request, out status);
                }
                else if (segments.Length >= 2 && segments[0] == "api")
                {
                    // The function is the last segment, so ".../api/Login" and ".../api//api/Login"
                    // (a base URL that already ends in /api/) both work.
                    answer = Call(segments[segments.Length - 1], request, out status);
                }
                else
                {
                    status = 404;
                    answer = Failed("Not found");
                }
            }
            catch (JsonException)
            {
                status = 400;
                answer = Failed("Invalid JSON");
            }
            catch (Exception ex)
            {
                status = 500;
                answer = Failed(ex.Message);
            }
            ServerHost.Log?.Invoke("HTTP " + ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + " -> " + status);
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(answer);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception) { }
        }

        string Call(string function, JObject request, out int status)
        {
            status = 200;
            lock (state.Sync)
            {
                string cashierAnswer = CashierApi.Call(state, function, request); if (cashierAnswer != null) return cashierAnswer;
                string handAnswer = HandHistoryApi.Call(state, function, request); if (handAnswer != null) return handAnswer;
                string tableProfileAnswer = TableProfileApi.Call(state, profile.SiteRoot, function, request); if (tableProfileAnswer != null) return tableProfileAnswer;
                switch (function)
                {
                    case "Login": return Login(request);
                    case "RegisterUser": return RegisterUser(request);
                    case "GetRingGameTablesNew": return GetRingGameTablesNew(request);
                    case "GetHomeTabTourney": return GetHomeTabTourney(request);
                    case "GetMyActiveTableData": return GetMyActiveTableData(request);
                    case "ActiveTblListCount": return ActiveTblListCount(request);
                    case "GetRewards": return GetRewards(request);
                    case "GetBannerList": return GetBannerList(request);
                    case "GetSettingList": case "SendFeedback": case "GetFeedbackList": case "ChangePassword": return profile.Call(function, request);
                    case "GetTourneyLobby": return Tourneys.GetTourneyLobby(state, request);
                    case "GetTournamentDetails": return Tourneys.GetTournamentDetails(state, game, request);
                    case "GetTournamentRegStatus": return Tourneys.GetTournamentRegStatus(state, request);
                    case "GetTourTicketList": return Tourneys.GetTourTicketList(state, request);
                    case "GetBountyDetails": return Tourneys.GetBountyDetails(state, request);
                    case "GetRunningTourneyData": return Tourneys.GetRunningTourneyData(state, game, request);
                    case "GetTourneyInfoData": return Tourneys.GetTourneyInfoData(state, request);
                    case "GetHandDetailsData": return HandHistoryApi.GetHandDetailsData(state, request);
                    case "SendEmailOTP": case "VerifyBindEmail": case "GetProfileData": case "SavePlayerAvatar": return profile.Call(function, request);
                    case "GetCareerTabData": return CareerApi.GetCareerTabData(state, request);
                    default:
                        status = 404;
                        return Failed("Unknown function");
                }
            }
        }

        // ---------------------------------------------------------------- accounts

        string Login(JObject r)
        {
            string email = Str(r, "UserEmail");
            if (string.IsNullOrWhiteSpace(email)) return Failed("Please enter email");
            Account a = state.FindAccount(email);
            if (a == null || a.Password != Str(r, "Password")) return Failed("Invalid email or password");
            a.DeviceIMEI = Str(r, "DeviceIMEI") ?? "";

            DateTime now = DateTime.UtcNow;
            var o = new JObject
            {
                ["Status"] = "Success",
                ["Message"] = "",
                ["UserId"] = a.UserId,
                ["UserEmail"] = a.Email,
                ["ScreenName"] = a.ScreenName,
                ["SkinID"] = a.SkinID,
                ["IsPlayMoneyUser"] = a.IsPlayMoney,
                ["IsPromoUser"] = a.IsPromo,
                ["PlayerChip"] = a.RealChips,
                ["PlayerPlayChip"] = a.PlayChips,
                ["PlayerTourneyChips"] = a.TourneyChips,
                ["VIPChips"] = a.VIPChips,
                ["VIPLevel"] = a.VIPLevel,
                ["TotalPoints"] = a.TotalPoints,
                ["MTTRank"] = a.MTTRank,
                ["NOPlayers"] = state.PlayersSeated,
                ["NOTables"] = state.Tables.Count,
                ["PrizePool"] = state.Tournaments.Where(t => t.IsOpen(now)).Sum(t => t.PrizePool),
                ["BadBeatJackPot"] = state.Data.BadBeatJackpot,
                ["IsEmailVerified"] = a.IsEmailVerified,
                ["ProfileImage"] = a.ProfileImage ?? "",
                ["IsChatBan"] = a.IsChatBan,
                ["BlockTableChat"] = state.Data.BlockTableChat,
                ["AllowWatcherChat"] = state.Data.AllowWatcherChat
            };
            return o.ToString(Formatting.None);
        }

        static readonly Regex EmailPattern = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        string RegisterUser(JObject r)
        {
            string email = (Str(r, "UserName") ?? "").Trim();
            string password = Str(r, "Password") ?? "";
            if (email.Length == 0) return Failed("Please enter email");
            if (!EmailPattern.IsMatch(email)) return Failed("Please enter valid email");
            if (password.Length < 6) return Failed("Password must be at least 6 characters");
            if (state.FindAccount(email) != null) return Failed("Email already registered");
            if (!Bool(r, "IsPlayMoney", true)) return Failed("Only play-money accounts can be registered here");

            int skin = Int(r, "SkinID", 0);
            int nextId = state.Accounts.Select(a => int.TryParse(a.UserId, out int n) ? n : 0).DefaultIfEmpty(1000).Max() + 1;
            state.Accounts.Add(new Account
            {
                UserId = nextId.ToString(CultureInfo.InvariantCulture),
                Email = email,
                Password = password,
                ScreenName = email.Substring(0, email.IndexOf('@')),
                SkinID = skin > 0 ? skin : state.SkinID,
                IsPlayMoney = true,
                PlayChips = state.PlayMoneyRefill,
                DeviceIMEI = Str(r, "DeviceIMEI") ?? ""
            });
            return new JObject { ["Status"] = "Success", ["Message"] = "Registration successful" }.ToString(Formatting.None);
        }

        // ---------------------------------------------------------------- ring tables

        /// <summary>
        /// TableFilter → {"RingGameTables":[rows]}. Empty lists and missing fields filter nothing.
        /// MoneyType "R"/"P" (anything else: both). GameTableType, GameType, GameID: GameIDs or
        /// tab codes (see GameIdsOf). Limit: NL/PL/FL. Players: table sizes. Stakes:
        /// Micro/Low/Medium/High. GameSpeed: Normal/Turbo/SuperTurbo. (A game type "0" counts as
        /// none.) PT: only tables with a
        /// password; HE: hide empty tables; HF: hide full tables; Anonym: only anonymous tables;
        /// BB: only bad-beat-jackpot tables. SkinID other than the data file's: no tables.
        /// </summary>
        string GetRingGameTablesNew(JObject r)
        {
            var rows = new JArray();
            if (SkinMatches(r, "SkinID"))
            {
                string money = (Str(r, "MoneyType") ?? "").Trim().ToUpperInvariant();
                List<string> gameTypes = List(r, "GameTableType").Concat(List(r, "GameType")).Concat(List(r, "GameID")).Where(g => g != "0").ToList();
                List<string> limits = List(r, "Limit").Select(NormLimit).ToList();
                List<int> players = List(r, "Players").Select(p => int.TryParse(p, out int n) ? n : -1).ToList();
                List<string> stakes = List(r, "Stakes").Select(NormStakes).ToList();
                List<string> speeds = List(r, "GameSpeed").Select(NormSpeed).ToList();
                bool onlyPrivate = Bool(r, "PT"), hideEmpty = Bool(r, "HE"), hideFull = Bool(r, "HF");
                bool onlyAnonymous = Bool(r, "Anonym"), onlyBadBeat = Bool(r, "BB");

                foreach (RingTable t in state.Tables)
                {
                    if ((money == "R" || money == "P") && t.MoneyType != money) continue;
                    if (gameTypes.Count > 0 && !gameTypes.Any(g => GameIdsOf(g).Contains(t.GameID))) continue;
                    if (limits.Count > 0 && !limits.Contains(NormLimit(t.Limit))) continue;
                    if (players.Count > 0 && !players.Contains(t.MaxPlayers)) continue;
                    if (stakes.Count > 0 && !stakes.Contains(NormStakes(t.Stakes))) continue;
                    if (speeds.Count > 0 && !speeds.Contains(NormSpeed(t.Speed))) continue;
                    if (onlyPrivate && string.IsNullOrEmpty(t.Password)) continue;
                    if (hideEmpty && t.SeatedCount == 0) continue;
                    if (hideFull && t.SeatedCount >= t.MaxPlayers) continue;
                    if (onlyAnonymous && !t.Anonymous) continue;
                    if (onlyBadBeat && !t.BadBeatJackpot) continue;
                    rows.Add(TableRow(t, false));
                }
            }
            // No match is a null list: the lobby shows its no-data image only for null.
            return new JObject { ["RingGameTables"] = rows.Count > 0 ? (JToken)rows : JValue.CreateNull() }.ToString(Formatting.None);
        }

        /// <summary>A row of Models.Table. Counts and limits are strings, as the app's model has them.</summary>
        JObject TableRow(RingTable t, bool isWatcher)
        {
            int seated = t.SeatedCount;
            string blinds = Num(t.SmallBlind) + "/" + Num(t.BigBlind);
            return new JObject
            {
                ["tableid"] = t.TableId,
                ["GameID"] = t.GameID.ToString(CultureInfo.InvariantCulture),
                ["GameName"] = GameName(t.GameID),
                ["ShowGameType"] = ShowGameType(t.GameID),
                ["TableName"] = t.Name,
                ["MoneyType"] = t.MoneyType,
                ["StakeType"] = t.Limit,
                ["Blinds"] = blinds,
                ["SmallBlind"] = t.SmallBlind,
                ["BigBlind"] = t.BigBlind,
                ["StakeAmt"] = blinds,
                ["Min_Limit"] = Num(t.MinBuyIn),
                ["Max_Limit"] = Num(t.MaxBuyIn),
                ["MinMax"] = Num(t.MinBuyIn) + "/" + Num(t.MaxBuyIn),
                ["Maxplayers"] = t.MaxPlayers.ToString(CultureInfo.InvariantCulture),
                ["AvlPlayers"] = seated.ToString(CultureInfo.InvariantCulture),
                ["TotalPlayers"] = (seated + t.WaitingList.Count).ToString(CultureInfo.InvariantCulture),
                ["WaitingPlrs"] = t.WaitingList.Count.ToString(CultureInfo.InvariantCulture),
                ["AvgPot"] = Num(t.HandsPlayed == 0 ? 0 : Math.Round(t.PotsTotal / t.HandsPlayed, 2)),
                ["GameSpeed"] = t.Speed,
                ["IsPassword"] = !string.IsNullOrEmpty(t.Password),
                ["Password"] = t.Password ?? "",
                ["IsBadBeatJackpot"] = t.BadBeatJackpot,
                ["IsAnonymous"] = t.Anonymous,
                ["IsForceFullyRIT"] = IsRunItTwice(t.GameID),
                ["RPercent"] = Num(t.RakePercent),
                ["MRake"] = Num(t.RakeCap),
                ["ColorCode"] = t.ColorCode,
                ["Images"] = "",
                ["IsWatcher"] = isWatcher,
                ["IsGPSEnable"] = t.GPS,
                ["TourneyIP"] = "",
                ["TourneyPORT"] = ""
            };
        }

        // ---------------------------------------------------------------- tournaments

        /// <summary>MTTTableFilter → {"MTTGameTables":[rows]}: the open tournaments, soonest first.</summary>
        string GetHomeTabTourney(JObject r)
        {
            var rows = new JArray();
            DateTime now = DateTime.UtcNow;
            if (SkinMatches(r, "SkinID"))
            {
                foreach (Tournament t in state.Tournaments.Where(t => t.IsOpen(now)).OrderBy(t => t.StartUtc))
                {
                    rows.Add(new JObject
                    {
                        ["TourID"] = t.TourID,
                        ["TourName"] = t.Name,
                        ["Password"] = t.Password ?? "",
                        ["IsPassword"] = !string.IsNullOrEmpty(t.Password),
                        ["ColorCode"] = t.ColorCode,
                        ["ShowGameType"] = ShowGameType(t.GameID),
                        ["IsLateReg"] = t.LateRegMinutes > 0,
                        ["IsTourbo"] = t.Turbo,
                        ["IsFast"] = t.Fast,
                        ["IsReEntry"] = t.ReEntry,
                        ["IsBounty"] = t.Bounty,
                        ["IsSTT"] = t.IsSitAndGo,
                        ["IsDoubleUp"] = t.DoubleUp,
                        ["StartAndTime"] = Time(t.StartUtc),
                        ["WinningAmt"] = t.PrizePool,
                        ["BuyInPts"] = t.BuyIn + t.Fee,
                        ["Players"] = t.PlayerCount,
                        ["Status"] = t.Status(now),
                        ["HeaderImageURL"] = t.HeaderImageURL ?? "",
                        ["ReBuys"] = t.Rebuys,
                        ["AddOns"] = t.Addons
                    });
                }
            }
            return new JObject { ["MTTGameTables"] = rows }.ToString(Formatting.None);
        }

        // ---------------------------------------------------------------- active tables

        /// <summary>ActiveTableFilter → {"TableListAll":[Table rows with IsWatcher],"MTTList":[running tournaments the player is registered in]}.</summary>
        string GetMyActiveTableData(JObject r)
        {
            var tables = new JArray();
            var mtts = new JArray();
            Account a = SkinMatches(r, "SkinID") ? state.FindAccountById(Str(r, "UserId")) : null;
            if (a != null)
            {
                foreach (RingTable t in state.Tables)
                {
                    if (t.IsSeated(a.Email)) tables.Add(TableRow(t, false));
                    else if (t.Watchers.Contains(a.Email)) tables.Add(TableRow(t, true));
                }
                DateTime now = DateTime.UtcNow;
                foreach (Tournament t in RunningTourneysOf(a, now))
                {
                    mtts.Add(new JObject
                    {
                        ["TournamentID"] = t.TourID,
                        ["TournamentName"] = t.Name,
                        ["TableName"] = t.Name + " 1",
                        ["tableid"] = "1",
                        ["MoneyType"] = t.MoneyType,
                        ["GameID"] = t.GameID.ToString(CultureInfo.InvariantCulture),
                        ["Limit"] = "NL",
                        ["IP"] = "127.0.0.1",
                        ["Port"] = game.Port.ToString(CultureInfo.InvariantCulture),
                        ["TournamentType"] = t.IsSitAndGo ? "S" : "M",
                        ["GameType"] = ShowGameType(t.GameID),
                        ["Maxplayers"] = (t.IsSitAndGo ? t.MaxPlayers : 9).ToString(CultureInfo.InvariantCulture),
                        ["CurrentLevel"] = t.StartBlinds,
                        ["StartDate"] = Time(t.StartUtc),
                        ["LevelTime"] = t.LevelMinutes.ToString(CultureInfo.InvariantCulture),
                        ["ReBuyChips"] = Num(t.Rebuys > 0 ? t.StartingChips : 0),
                        ["AddonChips"] = Num(t.Addons > 0 ? t.StartingChips : 0)
                    });
                }
            }
            return new JObject { ["TableListAll"] = tables, ["MTTList"] = mtts }.ToString(Formatting.None);
        }

        /// <summary>ActiveTableFilter → a number: the player's seated and watched tables plus running tournaments.</summary>
        string ActiveTblListCount(JObject r)
        {
            int count = 0;
            Account a = SkinMatches(r, "SkinID") ? state.FindAccountById(Str(r, "UserId")) : null;
            if (a != null)
            {
                count = state.Tables.Count(t => t.IsSeated(a.Email) || t.Watchers.Contains(a.Email))
                      + RunningTourneysOf(a, DateTime.UtcNow).Count();
            }
            return count.ToString(CultureInfo.InvariantCulture);
        }

        IEnumerable<Tournament> RunningTourneysOf(Account a, DateTime now) =>
            state.Tournaments.Where(t => t.Players.Contains(a.Email) && t.Status(now) != "Registering");

        // ---------------------------------------------------------------- home extras

        /// <summary>CommonFilter → {"Title","PageLink","Version"}, or null for another skin.</summary>
        string GetRewards(JObject r)
        {
            if (!SkinMatches(r, "SkinId")) return "null";
            RewardsInfo rw = state.Data.Rewards;
            return new JObject
            {
                ["Title"] = rw.Title,
                ["PageLink"] = SiteUrl(rw.PageLink),
                ["Version"] = rw.Version
            }.ToString(Formatting.None);
        }

        /// <summary>CommonFilter → {"BannerList":[{"ImageURL","PageLink"}]} (no banners for another skin).</summary>
        string GetBannerList(JObject r)
        {
            var list = new JArray();
            if (SkinMatches(r, "SkinId"))
            {
                foreach (BannerInfo b in state.Data.Banners)
                    list.Add(new JObject { ["ImageURL"] = SiteUrl(b.ImageURL), ["PageLink"] = SiteUrl(b.PageLink) });
            }
            return new JObject { ["BannerList"] = list }.ToString(Formatting.None);
        }

        // ---------------------------------------------------------------- admin

        string Admin(string action, JObject r, out int status)
        {
            status = 200;
            string email = Str(r, "UserEmail");
            string text = Str(r, "Text") ?? "";
            string line;
            bool close = false;
            string profileAdmin = profile.Admin(action, r); if (profileAdmin != null) return profileAdmin;
            switch (action)
            {
                case "message": line = "ADMINMESSAGE\t" + GameServer.Field(text); break;
                case "kick": line = "KICKED"; close = true; break;
                case "version": line = "NEWVERSION\t" + GameServer.Field(text); break;
                case "maintenance": line = "MAINTENANCE\t" + GameServer.Field(text); break;
                default:
                    status = 404;
                    return Failed("Unknown admin action");
            }
            if (!game.Push(email, line, close)) return Failed("Player is not connected");
            return new JObject { ["Status"] = "Success", ["Message"] = "Sent to " + email }.ToString(Formatting.None);
        }

        // ---------------------------------------------------------------- helpers

        static string Failed(string message) =>
            new JObject { ["Status"] = "Failed", ["Message"] = message }.ToString(Formatting.None);

        string SiteUrl(string path) =>
            string.IsNullOrEmpty(path) || path.Contains("://") ? (path ?? "") : "http://127.0.0.1:" + Port + "/" + path.TrimStart('/');

        bool SkinMatches(JObject r, string name)
        {
            int skin = Int(r, name, 0);
            return skin == 0 || skin == state.SkinID;
        }

        static JToken Get(JObject r, string name) => r.GetValue(name, StringComparison.OrdinalIgnoreCase);

        static string Str(JObject r, string name)
        {
            JToken v = Get(r, name);
            return v == null || v.Type == JTokenType.Null ? null : v.Type == JTokenType.String ? (string)v : v.ToString(Formatting.None);
        }

        /// <summary>A flag sent as a JSON bool or as text ("True"/"False", which is how bool.ToString() arrives).</summary>
        static bool Bool(JObject r, string name, bool missing = false)
        {
            string s = Str(r, name);
            if (string.IsNullOrWhiteSpace(s)) return missing;
            return s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) || s.Trim() == "1" || s.Trim().Equals("Y", StringComparison.OrdinalIgnoreCase);
        }

        static int Int(JObject r, string name, int missing) =>
            int.TryParse(Str(r, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : missing;

        /// <summary>A list field: a JSON array, one value, or comma-separated text. Empty entries are dropped.</summary>
        static List<string> List(JObject r, string name)
        {
            JToken v = Get(r, name);
            IEnumerable<string> items;
            if (v == null || v.Type == JTokenType.Null) items = Enumerable.Empty<string>();
            else if (v is JArray arr) items = arr.Select(x => x.Type == JTokenType.String ? (string)x : x.ToString(Formatting.None));
            else items = Str(r, name).Split(',');
            return items.Select(s => (s ?? "").Trim()).Where(s => s.Length > 0).ToList();
        }

        /// <summary>
        /// The GameIDs a game-type entry stands for: a GameID ("1", "13", ...) or a lobby tab code:
        /// AT/ALL all; TX/TEXAS/NLH 1, 13, 20; OH/PLO/OMAHA 2, 14, 6; HILO 3; 5CARD 18, 19;
        /// 6CARD 23, 24; 7CARD 25, 26.
        /// </summary>
        static int[] GameIdsOf(string entry)
        {
            string e = entry.Trim().ToUpperInvariant().Replace(" ", "").Replace("_", "").Replace("-", "");
            if (int.TryParse(e, out int id)) return new[] { id };
            switch (e)
            {
                case "AT": case "ALL": return new[] { 1, 2, 3, 6, 13, 14, 18, 19, 20, 21, 23, 24, 25, 26 };
                case "TX": case "TEXAS": case "NLH": case "HOLDEM": return new[] { 1, 13, 20 };
                case "OH": case "PLO": case "OMAHA": case "PLO4": return new[] { 2, 14, 6 };
                case "HILO": case "OMAHAHILO": return new[] { 3 };
                case "5CARD": case "PLO5": case "OMAHA5": return new[] { 18, 19 };
                case "6CARD": case "PLO6": case "OMAHA6": return new[] { 23, 24 };
                case "7CARD": case "PLO7": case "OMAHA7": return new[] { 25, 26 };
                default: return new int[0];
            }
        }

        static string NormLimit(string s)
        {
            string e = (s ?? "").ToUpperInvariant().Replace(" ", "").Replace("_", "").Replace("-", "");
            switch (e)
            {
                case "NL": case "NOLIMIT": return "NL";
                case "PL": case "POTLIMIT": return "PL";
                case "FL": case "BL": case "LIMIT": case "FIXEDLIMIT": case "BETLIMIT": return "FL";
                default: return e;
            }
        }

        static string NormStakes(string s)
        {
            string e = (s ?? "").ToUpperInvariant().Replace(" ", "");
            if (e.StartsWith("MI")) return "MICRO";
            if (e.StartsWith("L")) return "LOW";
            if (e.StartsWith("ME")) return "MEDIUM";
            if (e.StartsWith("H")) return "HIGH";
            return e;
        }

        static string NormSpeed(string s)
        {
            string e = (s ?? "").ToUpperInvariant().Replace(" ", "").Replace("_", "").Replace("-", "");
            switch (e)
            {
                case "N": case "NORMAL": case "REGULAR": return "NORMAL";
                case "T": case "TURBO": return "TURBO";
                case "ST": case "SUPER": case "SUPERTURBO": return "SUPERTURBO";
                default: return e;
            }
        }

        public static string GameNameOf(int gameId) => GameName(gameId);

        static string GameName(int gameId)
        {
            switch (gameId)
            {
                case 1: return "Texas Hold'em";
                case 13: return "Texas Hold'em Run It Twice";
                case 20: return "Short Deck Hold'em";
                case 2: return "Omaha";
                case 14: return "Omaha Run It Twice";
                case 6: return "Omaha Capado";
                case 3: return "Omaha Hi-Lo";
                case 18: return "5 Card Omaha";
                case 19: return "5 Card Omaha Run It Twice";
                case 23: return "6 Card Omaha";
                case 24: return "6 Card Omaha Run It Twice";
                case 25: return "7 Card Omaha";
                case 26: return "7 Card Omaha Run It Twice";
                case 8: return "Texas Hold'em Sit & Go";
                case 9: return "Texas Hold'em Tournament";
                case 10: return "Omaha Sit & Go";
                case 11: return "Omaha Tournament";
                default: return "Poker";
            }
        }

        /// <summary>The game-type image name, as the active-tables list derives it from GameID (and HILO for Hi-Lo).</summary>
        internal static string ShowGameType(int gameId)
        {
            switch (gameId)
            {
                case 2: case 14: case 10: case 11: case 6: return "PLO4";
                case 3: return "HILO";
                case 18: case 19: return "PLO5";
                case 23: case 24: return "PLO6";
                case 25: case 26: return "PLO7";
                default: return "NLH";
            }
        }

        internal static bool IsRunItTwice(int gameId) => gameId == 13 || gameId == 14 || gameId == 19 || gameId == 24 || gameId == 26;

        /// <summary>A number as invariant text without thousands separators or trailing zeros.</summary>
        public static string Num(decimal d) => d.ToString("0.##", CultureInfo.InvariantCulture);

        internal static string Time(DateTime utc) => utc.ToString("yyyy-MM-dd'T'HH:mm:ss'Z'", CultureInfo.InvariantCulture);
    }
}
