// Stand-in server for the app's web API and game server, written for this project: the state
// both servers share. It is read from the data file (seed.json) at start and then lives in
// memory only; nothing is written back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace StandInServer
{
    /// <summary>A player account: login data and balances.</summary>
    public class Account
    {
        public string UserId;
        public string Email;
        public string Password;
        public string ScreenName;
        public int SkinID = 1;
        public bool IsPlayMoney;
        public bool IsPromo;
        public bool IsEmailVerified;
        public decimal RealChips;
        public decimal PlayChips;
        public decimal TourneyChips;
        public decimal VIPChips;
        public string VIPLevel = "";
        public decimal TotalPoints;
        public string MTTRank = "";
        public string ProfileImage = "";
        /// <summary>The device the account last logged in from.</summary>
        public string DeviceIMEI = "";
        /// <summary>Banned from chat (the login answer's IsChatBan).</summary>
        public bool IsChatBan;
    }

    /// <summary>A ring (cash) table of the data file, with who sits and watches there now.</summary>
    public class RingTable
    {
        public string TableId;
        public string Name;
        public int GameID;
        /// <summary>"R" real money, "P" play money.</summary>
        public string MoneyType;
        /// <summary>"NL", "PL" or "FL".</summary>
        public string Limit;
        public int MaxPlayers;
        public decimal SmallBlind;
        public decimal BigBlind;
        public decimal MinBuyIn;
        public decimal MaxBuyIn;
        /// <summary>"Normal", "Turbo" or "SuperTurbo".</summary>
        public string Speed = "Normal";
        /// <summary>"Micro", "Low", "Medium" or "High".</summary>
        public string Stakes;
        public decimal RakePercent;
        public decimal RakeCap;
        /// <summary>Empty: no password.</summary>
        public string Password = "";
        public bool BadBeatJackpot;
        public bool Anonymous;
        public string ColorCode = "#FFFFFF";
        /// <summary>The sponsor's logo and page (TBLSPONSOR to each connection joining); empty: none.</summary>
        public string SponsorLogo = "", SponsorLink = "";
        /// <summary>The table needs the players' positions (IsGPSEnable; GEOLOCAITON, GEOLOGOUT).</summary>
        public bool GPS;
        /// <summary>Stand-in players (screen names) seated when the server starts.</summary>
        public List<string> Seated = new List<string>();

        /// <summary>Seat i+1 holds an e-mail (a player) or a screen name (a stand-in player), or null.</summary>
        [JsonIgnore] public string[] Seats;
        [JsonIgnore] public HashSet<string> Watchers = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        [JsonIgnore] public List<string> WaitingList = new List<string>();
        /// <summary>Hands played and their pots added up (for the lobby's average pot).</summary>
        [JsonIgnore] public int HandsPlayed;
        [JsonIgnore] public decimal PotsTotal;

        [JsonIgnore] public int SeatedCount => Seats.Count(s => s != null);
        public bool IsSeated(string who) => Seats.Any(s => s != null && string.Equals(s, who, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>A tournament of the data file, with its registrations.</summary>
    public class Tournament
    {
        public int TourID;
        public string Name;
        /// <summary>"MTT" or "SNG" (a sit and go starts when full).</summary>
        public string Type = "MTT";
        public int GameID;
        public string MoneyType = "R";
        public int StartsInMinutes;
        public int LateRegMinutes;
        public decimal BuyIn;
        public decimal Fee;
        public decimal Guarantee;
        public int MaxPlayers;
        /// <summary>Players registered before the server started (not accounts of the data file).</summary>
        public int Registered;
        public decimal StartingChips;
        public string StartBlinds = "10/20";
        public int LevelMinutes = 10;
        public int Rebuys;
        public int Addons;
        public bool Bounty;
        public bool ReEntry;
        public bool Turbo;
        public bool Fast;
        public bool DoubleUp;
        public string Password = "";
        public string ColorCode = "#FFFFFF";
        public string HeaderImageURL = "";

        /// <summary>Start time: load time + StartsInMinutes (a sit and go: when full).</summary>
        [JsonIgnore] public DateTime StartUtc;
        /// <summary>Accounts (e-mails) registered since the server started.</summary>
        [JsonIgnore] public HashSet<string> Players = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public bool IsSitAndGo => string.Equals(Type, "SNG", StringComparison.OrdinalIgnoreCase);
        public int PlayerCount => Registered + Players.Count;
        public decimal PrizePool => Math.Max(Guarantee, PlayerCount * BuyIn);

        /// <summary>"Registering", "Late Registration" or "Running", from the clock and the registrations.</summary>
        public string Status(DateTime nowUtc)
        {
            if (IsSitAndGo) return PlayerCount >= MaxPlayers ? "Running" : "Registering";
            if (nowUtc < StartUtc) return "Registering";
            if (nowUtc < StartUtc.AddMinutes(LateRegMinutes)) return "Late Registration";
            return "Running";
        }

        /// <summary>Open: players can still register (upcoming, or in late registration).</summary>
        public bool IsOpen(DateTime nowUtc) => Status(nowUtc) != "Running";
    }

    /// <summary>The data file's contents.</summary>
    public class SeedData
    {
        public int SkinID = 1;
        public decimal PlayMoneyRefill = 10000;
        public decimal BadBeatJackpot;
        /// <summary>The skin's chat limits in the login answer: "Y" seated players may not chat; "N" watchers may not.</summary>
        public string BlockTableChat = "N", AllowWatcherChat = "Y";
        public RewardsInfo Rewards = new RewardsInfo();
        public List<BannerInfo> Banners = new List<BannerInfo>();
        public List<Account> Accounts = new List<Account>();
        public List<RingTable> RingTables = new List<RingTable>();
        public List<Tournament> Tournaments = new List<Tournament>();
        /// <summary>The cashier's seed (banks, saved banks, charges); CashierApi reads it.</summary>
        public Newtonsoft.Json.Linq.JObject Cashier;
        /// <summary>The profile area's accounts (a real-money player whose e-mail is not verified yet); ProfileApi adds them.</summary>
        public List<Account> ProfileAccounts = new List<Account>();
        /// <summary>Hands already played (the hand history's seed); HandHistoryApi adds them to ServerState.Hands.</summary>
        public List<HandRecord> HandHistory = new List<HandRecord>();
    }

    public class RewardsInfo
    {
        public string Title = "";
        public string PageLink = "";
        public string Version = "0";
    }

    public class BannerInfo
    {
        public string ImageURL = "";
        public string PageLink = "";
    }

    /// <summary>
    /// Everything the servers know. Readers and writers lock <see cref="Sync"/>; the public
    /// methods below lock it themselves. The table game (a later phase) changes seats and
    /// watchers only through SeatPlayer/UnseatPlayer/Watch/Unwatch, and registrations through
    /// RegisterTourney/UnregisterTourney.
    /// </summary>
    public class ServerState
    {
        public readonly object Sync = new object();
        public SeedData Data { get; private set; }
        public DateTime LoadedUtc { get; private set; }

        public int SkinID => Data.SkinID;
        public decimal PlayMoneyRefill => Data.PlayMoneyRefill;
        public List<Account> Accounts => Data.Accounts;
        public List<RingTable> Tables => Data.RingTables;
        public List<Tournament> Tournaments => Data.Tournaments;
        /// <summary>Finished hands of the ring tables, oldest first (the dealer adds them).</summary>
        public readonly List<HandRecord> Hands = new List<HandRecord>();

        public static ServerState Load(string path)
        {
            SeedData data = JsonConvert.DeserializeObject<SeedData>(File.ReadAllText(path)) ?? new SeedData();
            var state = new ServerState { Data = data, LoadedUtc = DateTime.UtcNow };
            foreach (RingTable t in data.RingTables)
            {
                t.Seats = new string[t.MaxPlayers];
                for (int i = 0; i < t.Seated.Count && i < t.MaxPlayers; i++) t.Seats[i] = t.Seated[i];
            }
            foreach (Tournament t in data.Tournaments)
            {
                t.StartUtc = state.LoadedUtc.AddMinutes(t.StartsInMinutes);
            }
            return state;
        }

        // ---- look-ups (call with Sync held) ----

        public Account FindAccount(string email) =>
            string.IsNullOrWhiteSpace(email) ? null : Accounts.FirstOrDefault(a => string.Equals(a.Email, email.Trim(), StringComparison.OrdinalIgnoreCase));

        public Account FindAccountById(string userId) =>
            string.IsNullOrWhiteSpace(userId) ? null : Accounts.FirstOrDefault(a => a.UserId == userId.Trim());

        public RingTable FindTable(string tableId) => Tables.FirstOrDefault(t => t.TableId == tableId);

        public Tournament FindTournament(int tourId) => Tournaments.FirstOrDefault(t => t.TourID == tourId);

        /// <summary>Players seated at ring tables now.</summary>
        public int PlayersSeated => Tables.Sum(t => t.SeatedCount);

        // ---- changes made by the game part ----

        /// <summary>
        /// Seats a player (an e-mail) at a ring table: at seatNo if it is free, or at the first
        /// free seat when seatNo is 0. A watcher who sits down stops watching. Returns the seat
        /// number (1..MaxPlayers), or 0 when the table is unknown or full, the seat is taken, or
        /// the player already sits there.
        /// </summary>
        public int SeatPlayer(string tableId, string email, int seatNo = 0)
        {
            lock (Sync)
            {
                RingTable t = FindTable(tableId);
                if (t == null || string.IsNullOrWhiteSpace(email) || t.IsSeated(email)) return 0;
                int index = -1;
                if (seatNo > 0)
                {
                    if (seatNo <= t.MaxPlayers && t.Seats[seatNo - 1] == null) index = seatNo - 1;
                }
                else
                {
                    index = Array.IndexOf(t.Seats, null);
                }
                if (index < 0) return 0;
                t.Seats[index] = email;
                t.Watchers.Remove(email);
                return index + 1;
            }
        }

        /// <summary>Frees the player's seat. False when the player does not sit there.</summary>
        public bool UnseatPlayer(string tableId, string email)
        {
            lock (Sync)
            {
                RingTable t = FindTable(tableId);
                if (t == null) return false;
                for (int i = 0; i < t.Seats.Length; i++)
                {
                    if (t.Seats[i] != null && string.Equals(t.Seats[i], email, StringComparison.OrdinalIgnoreCase))
                    {
                        t.Seats[i] = null;
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>Adds a watcher. False when the table is unknown or the player is seated or already watching.</summary>
        public bool Watch(string tableId, string email)
        {
            lock (Sync)
            {
                RingTable t = FindTable(tableId);
                if (t == null || string.IsNullOrWhiteSpace(email) || t.IsSeated(email)) return false;
                return t.Watchers.Add(email);
            }
        }

        public bool Unwatch(string tableId, string email)
        {
            lock (Sync)
            {
                RingTable t = FindTable(tableId);
                return t != null && email != null && t.Watchers.Remove(email);
            }
        }

        /// <summary>Registers an account for a tournament (no money moves here). False when unknown, full or already registered.</summary>
        public bool RegisterTourney(int tourId, string email)
        {
            lock (Sync)
            {
                Tournament t = FindTournament(tourId);
                if (t == null || FindAccount(email) == null || t.PlayerCount >= t.MaxPlayers) return false;
                return t.Players.Add(email);
            }
        }

        public bool UnregisterTourney(int tourId, string email)
        {
            lock (Sync)
            {
                Tournament t = FindTournament(tourId);
                return t != null && email != null && t.Players.Remove(email);
            }
        }
    }
}
