// Stand-in server for the app's tournaments, written for this project: registration and
// unregistration on the lobby socket (REGISTERPLAYER, UNREGISTERPLAYER) with their checks, the
// web API's tournament look-ups, and the tournaments' run (start, seating, blind levels, finish).
// Its data comes from the data file's "TourneyExtras" key (payment options, tickets, bounties and
// quick sit-and-go tournaments added to the tournaments of the file).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandInServer
{
    /// <summary>What else a tournament accepts as its entry, besides cash, and its clock.</summary>
    public class TourneyPayment
    {
        public int TourID;
        /// <summary>Tourney chips that pay the entry (0: not accepted).</summary>
        public decimal TourneyChips;
        /// <summary>VIP points that pay the entry (0: not accepted).</summary>
        public decimal VipPoints;
        public bool AcceptTicket;
        /// <summary>Seconds a blind level lasts (0: the tournament's LevelMinutes).</summary>
        public int LevelSeconds;
        /// <summary>Seconds a player has to act, and the time bank on top.</summary>
        public int MoveSeconds = 15;
        public int TimeBankSeconds = 30;
    }

    /// <summary>A ticket an account holds for a tournament.</summary>
    public class TourneyTicket
    {
        public string Email;
        public string TicketNo;
        public string Name = "";
        public int TourID;
        [JsonIgnore] public bool Used;
    }

    /// <summary>The bounty of a bounty tournament.</summary>
    public class TourneyBounty
    {
        public int TourID;
        public string BountyType = "Standard";
        /// <summary>Part of each entry that goes to the bounty on the player's head.</summary>
        public decimal BountyFee;
        public string Description = "";
    }

    public class TourneyExtrasData
    {
        public List<TourneyPayment> Payments = new List<TourneyPayment>();
        public List<TourneyTicket> Tickets = new List<TourneyTicket>();
        public List<TourneyBounty> Bounties = new List<TourneyBounty>();
        /// <summary>Tournaments added to the data file's tournaments.</summary>
        public List<Tournament> Tournaments = new List<Tournament>();
    }

    /// <summary>One seat of a running tournament.</summary>
    public class TourneySeat
    {
        /// <summary>An account's e-mail, or null for a stand-in player.</summary>
        public string Email;
        public string Name;
        public decimal Chips;
        public string TableId;
        /// <summary>0 while playing, else the place the player finished in.</summary>
        public int Place;
        public decimal Won;
    }

    /// <summary>A tournament's run and what each registration paid.</summary>
    public class TourneyRun
    {
        /// <summary>By e-mail: "RM", "TC", "VP", "TK:ticket" or "O", and the amount taken.</summary>
        public Dictionary<string, KeyValuePair<string, decimal>> Paid = new Dictionary<string, KeyValuePair<string, decimal>>(StringComparer.OrdinalIgnoreCase);
        public bool Started;
        public bool Finished;
        public int Level;
        public DateTime LevelStartUtc;
        public List<TourneySeat> Seats = new List<TourneySeat>();
        public decimal Prize;
    }

    public static class Tourneys
    {
        static readonly ConditionalWeakTable<ServerState, TourneyExtrasData> extras = new ConditionalWeakTable<ServerState, TourneyExtrasData>();
        static readonly ConditionalWeakTable<Tournament, TourneyRun> runs = new ConditionalWeakTable<Tournament, TourneyRun>();
        static readonly ConditionalWeakTable<ServerState, Timer> timers = new ConditionalWeakTable<ServerState, Timer>();

        public const int TableSize = 9;

        // ---------------------------------------------------------------- start

        /// <summary>Reads the data file's "TourneyExtras", adds its tournaments and starts the clock that starts tournaments and raises their blinds.</summary>
        public static void Start(ServerState state, GameServer game, string dataFile)
        {
            TourneyExtrasData data = null;
            try
            {
                JToken token = JObject.Parse(File.ReadAllText(dataFile))["TourneyExtras"];
                data = token?.ToObject<TourneyExtrasData>();
            }
            catch (Exception) { }
            data = data ?? new TourneyExtrasData();
            lock (state.Sync)
            {
                foreach (Tournament t in data.Tournaments)
                {
                    t.StartUtc = state.LoadedUtc.AddMinutes(t.StartsInMinutes);
                    state.Tournaments.Add(t);
                }
                extras.AddOrUpdate(state, data);
            }
            var timer = new Timer(_ => Tick(state, game), null, 500, 500);
            timers.AddOrUpdate(state, timer);
        }

        /// <summary>Stops the tournaments' clock.</summary>
        public static void Stop(ServerState state)
        {
            if (state != null && timers.TryGetValue(state, out Timer timer))
            {
                timer.Dispose();
                timers.Remove(state);
            }
        }

        public static TourneyExtrasData Extras(ServerState state) => extras.TryGetValue(state, out TourneyExtrasData d) ? d : new TourneyExtrasData();
        public static TourneyRun Run(Tournament t) => runs.GetValue(t, _ => new TourneyRun());
        public static TourneyPayment Payment(ServerState state, Tournament t) =>
            Extras(state).Payments.FirstOrDefault(p => p.TourID == t.TourID) ?? new TourneyPayment { TourID = t.TourID };
        public static TourneyBounty Bounty(ServerState state, Tournament t) =>
            t.Bounty ? Extras(state).Bounties.FirstOrDefault(b => b.TourID == t.TourID) ?? new TourneyBounty { TourID = t.TourID } : null;

        /// <summary>"Registering", "Late Registration", "Running" or "Finished".</summary>
        public static string Status(Tournament t, DateTime now) => Run(t).Finished ? "Finished" : Run(t).Started ? "Running" : t.Status(now);

        public static decimal EntryCost(Tournament t) => t.BuyIn + t.Fee;

        // ---------------------------------------------------------------- lobby socket

        /// <summary>
        /// REGISTERPLAYER\tTourID\temail\tticket\tR\tIP\tRM|TC|VP|TK|O\tdevice: takes the entry in the
        /// chosen way and registers. Answers REGISTERPLAYER\tSUCCESS\tTourID or
        /// REGISTERPLAYER\tFAILED\tTourID\treason.
        /// </summary>
        public static void Register(ServerState state, GameServer game, Connection conn, string[] f)
        {
            if (conn.Kind != "LOBBY" || !string.Equals(At(f, 2), conn.Email, StringComparison.OrdinalIgnoreCase)) return;
            int.TryParse(At(f, 1), out int tourId);
            string ticket = At(f, 3);
            string way = At(f, 6);
            string reason = null;
            lock (state.Sync)
            {
                Tournament t = state.FindTournament(tourId);
                Account a = state.FindAccount(conn.Email);
                TourneyRun run = t == null ? null : Run(t);
                TourneyPayment pay = t == null ? null : Payment(state, t);
                if (t == null || a == null) reason = "Unknown tournament";
                else if (run.Started || !t.IsOpen(DateTime.UtcNow)) reason = "Registration is closed";
                else if (t.Players.Contains(a.Email)) reason = "You are already Registered for this tournament";
                else if (t.PlayerCount >= t.MaxPlayers) reason = "The tournament is full";
                else
                {
                    decimal cost = EntryCost(t);
                    switch (way)
                    {
                        case "RM":
                            if (t.MoneyType == "P" ? a.PlayChips < cost : a.RealChips < cost) reason = "Not Enough Balance to register";
                            else
                            {
                                if (t.MoneyType == "P") a.PlayChips -= cost; else a.RealChips -= cost;
                                run.Paid[a.Email] = new KeyValuePair<string, decimal>("RM", cost);
                            }
                            break;
                        case "TC":
                            if (pay.TourneyChips <= 0) reason = "Tourney chips are not accepted";
                            else if (a.TourneyChips < pay.TourneyChips) reason = "Not enough tourney chips to register";
                            else { a.TourneyChips -= pay.TourneyChips; run.Paid[a.Email] = new KeyValuePair<string, decimal>("TC", pay.TourneyChips); }
                            break;
                        case "VP":
                            if (pay.VipPoints <= 0) reason = "VIP points are not accepted";
                            else if (a.VIPChips < pay.VipPoints) reason = "Not enough VIP points to register";
                            else { a.VIPChips -= pay.VipPoints; run.Paid[a.Email] = new KeyValuePair<string, decimal>("VP", pay.VipPoints); }
                            break;
                        case "TK":
                            TourneyTicket tk = Extras(state).Tickets.FirstOrDefault(x => !x.Used && x.TourID == t.TourID
                                && string.Equals(x.Email, a.Email, StringComparison.OrdinalIgnoreCase) && x.TicketNo == ticket);
                            if (!pay.AcceptTicket || tk == null) reason = "You don't have any ticket for this tournament";
                            else { tk.Used = true; run.Paid[a.Email] = new KeyValuePair<string, decimal>("TK:" + tk.TicketNo, 0); }
                            break;
                        case "O":
                            if (cost != 0) reason = "Not Enough Balance to register";
                            else run.Paid[a.Email] = new KeyValuePair<string, decimal>("O", 0);
                            break;
                        default:
                            reason = "Unknown payment";
                            break;
                    }
                    if (reason == null && !state.RegisterTourney(t.TourID, a.Email))
                    {
                        Refund(state, t, a);
                        reason = "The tournament is full";
                    }
                }
            }
            conn.Send(reason == null ? "REGISTERPLAYER\tSUCCESS\t" + tourId : "REGISTERPLAYER\tFAILED\t" + tourId + "\t" + GameServer.Field(reason));
        }

        /// <summary>UNREGISTERPLAYER\tTourID\tM: withdraws before the start and gives the entry back the way it was paid.</summary>
        public static void Unregister(ServerState state, GameServer game, Connection conn, string[] f)
        {
            if (conn.Kind != "LOBBY") return;
            int.TryParse(At(f, 1), out int tourId);
            bool done = false;
            lock (state.Sync)
            {
                Tournament t = state.FindTournament(tourId);
                Account a = state.FindAccount(conn.Email);
                if (t != null && a != null && !Run(t).Started && state.UnregisterTourney(t.TourID, a.Email))
                {
                    Refund(state, t, a);
                    done = true;
                }
            }
            conn.Send(done ? "UNREGISTERPLAYER\tSUCCESS\t" + tourId : "UNREGISTERPLAYER\tFAILED\t" + tourId);
        }

        static void Refund(ServerState state, Tournament t, Account a)
        {
            TourneyRun run = Run(t);
            if (!run.Paid.TryGetValue(a.Email, out KeyValuePair<string, decimal> paid)) return;
            run.Paid.Remove(a.Email);
            if (paid.Key == "RM") { if (t.MoneyType == "P") a.PlayChips += paid.Value; else a.RealChips += paid.Value; }
            else if (paid.Key == "TC") a.TourneyChips += paid.Value;
            else if (paid.Key == "VP") a.VIPChips += paid.Value;
            else if (paid.Key.StartsWith("TK:"))
            {
                string no = paid.Key.Substring(3);
                TourneyTicket tk = Extras(state).Tickets.FirstOrDefault(x => x.Used && x.TicketNo == no && string.Equals(x.Email, a.Email, StringComparison.OrdinalIgnoreCase));
                if (tk != null) tk.Used = false;
            }
        }

        // ---------------------------------------------------------------- the run

        static void Tick(ServerState state, GameServer game)
        {
            var pushes = new List<KeyValuePair<string, string>>();
            var levels = new List<Tournament>();
            lock (state.Sync)
            {
                DateTime now = DateTime.UtcNow;
                foreach (Tournament t in state.Tournaments)
                {
                    TourneyRun run = Run(t);
                    if (run.Finished) continue;
                    if (!run.Started)
                    {
                        if (t.Status(now) != "Registering" && (t.IsSitAndGo || now >= t.StartUtc))
                        {
                            StartTournament(state, t, now);
                            foreach (string email in t.Players)
                                pushes.Add(new KeyValuePair<string, string>(email, string.Join("\t", "STARTTOURNAMENT", t.TourID.ToString(CultureInfo.InvariantCulture), GameServer.Field(t.Name), WebApi.ShowGameType(t.GameID))));
                        }
                        continue;
                    }
                    int seconds = LevelSeconds(state, t);
                    if ((now - run.LevelStartUtc).TotalSeconds >= seconds)
                    {
                        run.Level++;
                        run.LevelStartUtc = now;
                        levels.Add(t);
                    }
                }
            }
            foreach (var p in pushes) game.Push(p.Key, p.Value, false);
            foreach (Tournament t in levels) game.TourneyLevel(t);
        }

        /// <summary>Seats the registered accounts and the players registered before the server started (stand-ins) at tables of nine, with the starting chips.</summary>
        static void StartTournament(ServerState state, Tournament t, DateTime now)
        {
            TourneyRun run = Run(t);
            run.Started = true;
            run.Level = 1;
            run.LevelStartUtc = now;
            run.Prize = t.PrizePool;
            var entrants = new List<TourneySeat>();
            foreach (string email in t.Players)
                entrants.Add(new TourneySeat { Email = email, Name = state.FindAccount(email)?.ScreenName ?? email, Chips = t.StartingChips });
            for (int i = 1; i <= t.Registered; i++)
                entrants.Add(new TourneySeat { Name = "Player " + i, Chips = t.StartingChips });
            int size = t.IsSitAndGo ? Math.Max(t.MaxPlayers, 2) : TableSize;
            int tables = Math.Max(1, (entrants.Count + size - 1) / size);
            for (int i = 0; i < entrants.Count; i++) entrants[i].TableId = ((i % tables) + 1).ToString(CultureInfo.InvariantCulture);
            run.Seats = entrants;
        }

        public static int LevelSeconds(ServerState state, Tournament t)
        {
            int s = Payment(state, t).LevelSeconds;
            return s > 0 ? s : Math.Max(1, t.LevelMinutes) * 60;
        }

        /// <summary>The blinds of a level: the starting blinds times the level number.</summary>
        public static string Blinds(Tournament t, int level)
        {
            string[] parts = (t.StartBlinds ?? "10/20").Split('/');
            decimal sb = decimal.Parse(parts[0], CultureInfo.InvariantCulture), bb = decimal.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture);
            int n = Math.Max(1, level);
            return WebApi.Num(sb * n) + "/" + WebApi.Num(bb * n);
        }

        /// <summary>
        /// A player out of chips leaves the tournament: they get the next place from the bottom
        /// and their winnings (the top places are paid: 50/30/20 of the prize pool, all of it when
        /// two players started). When one player is left, that player wins and the tournament
        /// finishes. Called by the table game when a player's stack is gone.
        /// </summary>
        public static void Eliminate(ServerState state, int tourId, string name)
        {
            lock (state.Sync)
            {
                Tournament t = state.FindTournament(tourId);
                if (t == null) return;
                TourneyRun run = Run(t);
                TourneySeat seat = run.Seats.FirstOrDefault(s => s.Place == 0 && (string.Equals(s.Email, name, StringComparison.OrdinalIgnoreCase) || s.Name == name));
                if (seat == null || run.Finished) return;
                int left = run.Seats.Count(s => s.Place == 0);
                Finish(state, t, seat, left);
                if (left - 1 == 1)
                {
                    TourneySeat winner = run.Seats.First(s => s.Place == 0);
                    winner.Chips = run.Seats.Sum(s => s.Chips);
                    Finish(state, t, winner, 1);
                    run.Finished = true;
                }
            }
        }

        static void Finish(ServerState state, Tournament t, TourneySeat seat, int place)
        {
            TourneyRun run = Run(t);
            seat.Place = place;
            if (place > 1) seat.Chips = 0;
            decimal[] shares = Shares(run);
            seat.Won = place <= shares.Length ? Math.Round(run.Prize * shares[place - 1], 2) : 0;
            Pay(state, t, seat);
        }

        static void Pay(ServerState state, Tournament t, TourneySeat seat)
        {
            Account a = state.FindAccount(seat.Email);
            if (a != null && seat.Won > 0) { if (t.MoneyType == "P") a.PlayChips += seat.Won; else a.RealChips += seat.Won; }
        }

        /// <summary>The parts of the prize pool the top places take.</summary>
        public static decimal[] Shares(TourneyRun run) => run.Seats.Count <= 2 ? new[] { 1m } : new[] { 0.5m, 0.3m, 0.2m };

        /// <summary>
        /// The ICM deal of the players still in, biggest stack first: each one's chance of every
        /// place left (Malmuth-Harville: first place in proportion to the stacks, then the same
        /// among the others) times the prizes of those places.
        /// </summary>
        public static List<KeyValuePair<TourneySeat, decimal>> Icm(TourneyRun run)
        {
            List<TourneySeat> left = run.Seats.Where(s => s.Place == 0).OrderByDescending(s => s.Chips).ToList();
            decimal[] shares = Shares(run);
            double[] prizes = Enumerable.Range(0, left.Count).Select(p => p < shares.Length ? (double)(run.Prize * shares[p]) : 0).ToArray();
            double[] equity = new double[left.Count];
            IcmPlaces(left.Select(s => (double)s.Chips).ToArray(), prizes, new bool[left.Count], 1, 0, equity);
            return left.Select((s, i) => new KeyValuePair<TourneySeat, decimal>(s, Math.Round((decimal)equity[i], 2))).ToList();
        }

        static void IcmPlaces(double[] stacks, double[] prizes, bool[] placed, double chance, int place, double[] equity)
        {
            double total = stacks.Where((s, i) => !placed[i]).Sum(), count = placed.Count(x => !x);
            for (int i = 0; i < stacks.Length; i++)
            {
                if (placed[i]) continue;
                double p = total > 0 ? chance * stacks[i] / total : chance / count;
                equity[i] += p * prizes[place];
                if (place + 1 >= prizes.Length) continue;
                placed[i] = true;
                IcmPlaces(stacks, prizes, placed, p, place + 1, equity);
                placed[i] = false;
            }
        }

        /// <summary>The players took the deal: they finish in the order of their stacks, each paid the deal's amount.</summary>
        public static void Deal(ServerState state, Tournament t, List<KeyValuePair<TourneySeat, decimal>> deal)
        {
            TourneyRun run = Run(t);
            if (run.Finished) return;
            for (int i = 0; i < deal.Count; i++)
            {
                deal[i].Key.Place = i + 1;
                deal[i].Key.Won = deal[i].Value;
                Pay(state, t, deal[i].Key);
            }
            run.Finished = true;
        }

        // ---------------------------------------------------------------- web API

        /// <summary>TourneyLobbyFilter → {"MTTGameTables":[rows]}: every tournament with its status, soonest first.</summary>
        public static string GetTourneyLobby(ServerState state, JObject r)
        {
            var rows = new JArray();
            DateTime now = DateTime.UtcNow;
            foreach (Tournament t in state.Tournaments.OrderBy(t => t.StartUtc))
            {
                rows.Add(new JObject
                {
                    ["TourID"] = t.TourID,
                    ["TourName"] = t.Name,
                    ["Password"] = t.Password ?? "",
                    ["IsPassword"] = !string.IsNullOrEmpty(t.Password),
                    ["ColorCode"] = t.ColorCode,
                    ["GameID"] = t.GameID,
                    ["GameType"] = IsOmaha(t.GameID) ? "Omaha" : "Texas",
                    ["ShowGameType"] = WebApi.ShowGameType(t.GameID),
                    ["Limit"] = IsOmaha(t.GameID) ? "PL" : "NL",
                    ["Speed"] = t.Turbo ? "Turbo" : t.Fast ? "SuperTurbo" : "Normal",
                    ["IsLateReg"] = t.LateRegMinutes > 0,
                    ["IsTourbo"] = t.Turbo,
                    ["IsFast"] = t.Fast,
                    ["IsReEntry"] = t.ReEntry,
                    ["IsBounty"] = t.Bounty,
                    ["IsSTT"] = t.IsSitAndGo,
                    ["IsDoubleUp"] = t.DoubleUp,
                    ["IsFreeRoll"] = EntryCost(t) == 0,
                    ["IsGuaranteed"] = t.Guarantee > 0,
                    ["StartAndTime"] = WebApi.Time(t.StartUtc),
                    ["WinningAmt"] = t.PrizePool,
                    ["BuyInPts"] = EntryCost(t),
                    ["Players"] = t.PlayerCount,
                    ["MaxPlayers"] = t.MaxPlayers,
                    ["Status"] = Status(t, now),
                    ["HeaderImageURL"] = t.HeaderImageURL ?? "",
                    ["ReBuys"] = t.Rebuys,
                    ["AddOns"] = t.Addons
                });
            }
            return new JObject { ["MTTGameTables"] = rows }.ToString(Formatting.None);
        }

        /// <summary>{TourID, UserId} → the tournament (as TournamentInfo), the player's registration, its tables and its players.</summary>
        public static string GetTournamentDetails(ServerState state, GameServer game, JObject r)
        {
            Tournament t = state.FindTournament(Int(r, "TourID"));
            if (t == null) return "null";
            Account a = state.FindAccountById(Str(r, "UserId"));
            DateTime now = DateTime.UtcNow;
            TourneyRun run = Run(t);
            TourneyPayment pay = Payment(state, t);
            var info = Info(state, game, t, a, null);
            info["Status"] = Status(t, now);
            info["StartAndTime"] = WebApi.Time(t.StartUtc);
            info["Players"] = t.PlayerCount;
            info["MaxPlayers"] = t.MaxPlayers;
            info["PrizePool"] = WebApi.Num(run.Started ? run.Prize : t.PrizePool);
            info["StartingChips"] = WebApi.Num(t.StartingChips);
            info["IsRegistered"] = a != null && t.Players.Contains(a.Email);
            info["IsBounty"] = t.Bounty;
            info["BountyID"] = t.Bounty ? t.TourID : 0;

            var tables = new JArray();
            foreach (var g in run.Seats.Where(s => s.Place == 0).GroupBy(s => s.TableId).OrderBy(g => int.Parse(g.Key, CultureInfo.InvariantCulture)))
            {
                tables.Add(new JObject
                {
                    ["TableID"] = g.Key,
                    ["Cnt"] = g.Count(),
                    ["TTChips"] = WebApi.Num(g.Sum(s => s.Chips)),
                    ["CurrentLevel"] = Blinds(t, run.Level),
                    ["IsPlayerSeated"] = a != null && g.Any(s => string.Equals(s.Email, a.Email, StringComparison.OrdinalIgnoreCase))
                });
            }
            var players = new JArray();
            if (run.Started)
            {
                int sr = 0;
                foreach (TourneySeat s in run.Seats.OrderBy(s => s.Place == 0 ? 0 : 1).ThenBy(s => s.Place).ThenByDescending(s => s.Chips))
                {
                    sr++;
                    players.Add(PlayerRow(t, state, s.Place == 0 ? sr : s.Place, s.Name, s.Chips, s.Won, s.TableId));
                }
            }
            else
            {
                int sr = 0;
                foreach (string email in t.Players)
                    players.Add(PlayerRow(t, state, ++sr, state.FindAccount(email)?.ScreenName ?? email, t.StartingChips, 0, "-"));
                for (int i = 1; i <= t.Registered; i++)
                    players.Add(PlayerRow(t, state, ++sr, "Player " + i, t.StartingChips, 0, "-"));
            }
            info["Tables"] = tables;
            info["PlayersList"] = players;
            return info.ToString(Formatting.None);
        }

        static JObject PlayerRow(Tournament t, ServerState state, int sr, string name, decimal chips, decimal won, string tableId)
        {
            TourneyBounty b = Bounty(state, t);
            return new JObject
            {
                ["Sr"] = sr,
                ["Players"] = name,
                ["Chips"] = WebApi.Num(chips),
                ["TicketPayout"] = WebApi.Num(won),
                ["ShowTableId"] = tableId,
                ["Bounty"] = WebApi.Num(b?.BountyFee ?? 0),
                ["IsBounty"] = b != null,
                ["ProfileImageURL"] = ""
            };
        }

        /// <summary>A tournament as the app's TournamentInfo, with the player's table when seated.</summary>
        static JObject Info(ServerState state, GameServer game, Tournament t, Account a, TourneySeat seat)
        {
            TourneyPayment pay = Payment(state, t);
            TourneyRun run = Run(t);
            decimal cost = EntryCost(t);
            return new JObject
            {
                ["Tournamentid"] = t.TourID.ToString(CultureInfo.InvariantCulture),
                ["TournamentName"] = t.Name,
                ["tableid"] = seat?.TableId ?? "",
                ["MoneyType"] = t.MoneyType,
                ["GameID"] = t.GameID.ToString(CultureInfo.InvariantCulture),
                ["StakeType"] = IsOmaha(t.GameID) ? "PL" : "NL",
                ["TourneyIP"] = "127.0.0.1",
                ["TourneyPORT"] = game.Port.ToString(CultureInfo.InvariantCulture),
                ["TourType"] = t.IsSitAndGo ? "S" : "M",
                ["GameType"] = WebApi.ShowGameType(t.GameID),
                ["Maxplayers"] = (t.IsSitAndGo ? t.MaxPlayers : TableSize).ToString(CultureInfo.InvariantCulture),
                ["CurrentLevel"] = Blinds(t, Math.Max(1, run.Level)),
                ["TourStart"] = WebApi.Time(t.StartUtc),
                ["LevelTime"] = LevelSeconds(state, t).ToString(CultureInfo.InvariantCulture),
                ["ReBuyChips"] = WebApi.Num(t.Rebuys > 0 ? t.StartingChips : 0),
                ["AddonChips"] = WebApi.Num(t.Addons > 0 ? t.StartingChips : 0),
                ["BuyIn"] = cost == 0 ? "FREEROLL" : WebApi.Num(t.BuyIn) + "-" + WebApi.Num(t.Fee),
                ["TourneyChips"] = pay.TourneyChips,
                ["VipPoints"] = pay.VipPoints,
                ["IsFreeRoll"] = cost == 0 ? "Y" : "N",
                ["AcceptTicket"] = pay.AcceptTicket ? "Y" : "N",
                ["IsAllowRegWithTournyChip"] = pay.TourneyChips > 0,
                ["IsAllowRegWithVIPPoints"] = pay.VipPoints > 0,
                ["GenericTicket"] = "",
                ["SpecificTicket"] = pay.AcceptTicket ? t.Name : "",
                ["Password"] = t.Password ?? ""
            };
        }

        /// <summary>{TourID, UserId} → {"REGALWD":"Y"|"N","MinLimit":entry,"WithOutTicket":"true"|"false"}.</summary>
        public static string GetTournamentRegStatus(ServerState state, JObject r)
        {
            Tournament t = state.FindTournament(Int(r, "TourID"));
            Account a = state.FindAccountById(Str(r, "UserId"));
            if (t == null || a == null) return "null";
            bool allowed = !t.Players.Contains(a.Email) && !Run(t).Started && t.IsOpen(DateTime.UtcNow);
            return new JObject
            {
                ["REGALWD"] = allowed ? "Y" : "N",
                ["MinLimit"] = WebApi.Num(EntryCost(t)),
                ["WithOutTicket"] = EntryCost(t) == 0 ? "true" : "false"
            }.ToString(Formatting.None);
        }

        /// <summary>{TourID, UserId} → [{"TicketNo":"no | name"}]: the player's unused tickets for the tournament.</summary>
        public static string GetTourTicketList(ServerState state, JObject r)
        {
            Account a = state.FindAccountById(Str(r, "UserId"));
            int tourId = Int(r, "TourID");
            var list = new JArray();
            if (a != null)
                foreach (TourneyTicket tk in Extras(state).Tickets.Where(x => !x.Used && x.TourID == tourId && string.Equals(x.Email, a.Email, StringComparison.OrdinalIgnoreCase)))
                    list.Add(new JObject { ["TicketNo"] = tk.TicketNo + " | " + tk.Name });
            return list.ToString(Formatting.None);
        }

        /// <summary>{BountyID} (the tournament's id) → the bounty's type, fee, players and pool.</summary>
        public static string GetBountyDetails(ServerState state, JObject r)
        {
            Tournament t = state.FindTournament(Int(r, "BountyID"));
            TourneyBounty b = t == null ? null : Bounty(state, t);
            if (b == null) return "null";
            return new JObject
            {
                ["BountyType"] = b.BountyType,
                ["BountyFees"] = WebApi.Num(b.BountyFee),
                ["BountyPlayer"] = t.PlayerCount,
                ["BountyPool"] = WebApi.Num(b.BountyFee * t.PlayerCount),
                ["BountyDesc"] = b.Description
            }.ToString(Formatting.None);
        }

        /// <summary>{TourID, UserId} → the player's table of a running tournament (TournamentInfo), or null.</summary>
        public static string GetRunningTourneyData(ServerState state, GameServer game, JObject r)
        {
            Tournament t = state.FindTournament(Int(r, "TourID"));
            Account a = state.FindAccountById(Str(r, "UserId"));
            if (t == null || a == null) return "null";
            TourneySeat seat = Run(t).Seats.FirstOrDefault(s => s.Place == 0 && string.Equals(s.Email, a.Email, StringComparison.OrdinalIgnoreCase));
            if (seat == null) return "null";
            return Info(state, game, t, a, seat).ToString(Formatting.None);
        }

        /// <summary>{TourId} → the running tournament's game, level, places paid, prize pool and stacks (GetTourneyData), or null.</summary>
        public static string GetTourneyInfoData(ServerState state, JObject r)
        {
            Tournament t = state.FindTournament(Int(r, "TourId"));
            if (t == null) return "null";
            TourneyRun run = Run(t);
            var playing = run.Seats.Where(s => s.Place == 0).ToList();
            int paid = run.Seats.Count <= 2 ? 1 : Math.Min(3, run.Seats.Count);
            return new JObject
            {
                ["Gametype"] = IsOmaha(t.GameID) ? "Omaha" : "Texas Hold'em",
                ["Limit"] = IsOmaha(t.GameID) ? "Pot Limit" : "No Limit",
                ["MoveTime"] = Payment(state, t).MoveSeconds.ToString(CultureInfo.InvariantCulture),
                ["BonusTime"] = Payment(state, t).TimeBankSeconds.ToString(CultureInfo.InvariantCulture),
                ["CurrentLevel"] = Blinds(t, Math.Max(1, run.Level)),
                ["NextLevel"] = Blinds(t, Math.Max(1, run.Level) + 1),
                ["CurrentPlacesPaid"] = paid.ToString(CultureInfo.InvariantCulture),
                ["TotalPrize"] = WebApi.Num(run.Started ? run.Prize : t.PrizePool),
                ["LargestStack"] = WebApi.Num(playing.Count > 0 ? playing.Max(s => s.Chips) : 0),
                ["AverageStack"] = WebApi.Num(playing.Count > 0 ? Math.Round(playing.Average(s => s.Chips), 0) : 0)
            }.ToString(Formatting.None);
        }

        // ---------------------------------------------------------------- helpers

        static bool IsOmaha(int gameId) => gameId == 2 || gameId == 10 || gameId == 11 || gameId == 14 || gameId == 18 || gameId == 19 || gameId == 23 || gameId == 24 || gameId == 25 || gameId == 26 || gameId == 3 || gameId == 6;

        static string Str(JObject r, string name)
        {
            JToken v = r?.GetValue(name, StringComparison.OrdinalIgnoreCase);
            return v == null || v.Type == JTokenType.Null ? null : v.Type == JTokenType.String ? (string)v : v.ToString(Formatting.None);
        }

        static int Int(JObject r, string name) => int.TryParse(Str(r, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : 0;

        static string At(string[] f, int i) => i < f.Length ? f[i].Trim() : "";
    }
}
