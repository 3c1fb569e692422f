// Stand-in server, the tables of a running tournament: a JOINTBL in the tournament's form
// (JOINTBL\temail\tTourID\ttableid\tTourneyIP\tmyIP\tUserId) joins a table of a tournament that
// Tourneys.cs started; the dealer (Dealer.cs) deals its hands with the tournament's chips and the
// blinds of its level (no money moves in a hand). A player out of chips leaves the tournament, and
// when one player has all the chips the tournament is finished. From the bubble on (no more players
// than the places paid and one, at one table) the players may make a deal: when all the players
// still in are ready (the stand-in players always are) the ICM payouts of the stacks are offered,
// and when all accept within DealSeconds the tournament ends with them; a refusal ends the offer.
// Rebuys are open during the first RebuyLevels levels to a player at or below the starting chips; the add-on is offered when the
// next level starts. Each costs the entry (buy-in and fee) and gives the starting chips, which join
// the stack at the next hand. Inside the server the table is "<TourID>-<tableid>". Lines, as the
// app's GameTablesViewModel reads them:
//   OK\t<tableid>\t<my seat, 0 = watcher>\t<session>   PLAYERS … (as at a ring table)
//   LEVEL\t<sb>\t<bb>\t<ante>\t<hand>\t<tableid>   LEVELTIME\t<seconds left in the level>
//   MYRANK\tRank <place> (at the join and after each hand; TourneyInfo drops the first five characters)
//   ACTIVATEREBUY\t<seconds>\t<balance>\t<cost>\t<chips>\t<rebuys taken>/<allowed> (to a player out of
//       chips who may rebuy) → REBUYOK\tY\t<1|2> (or REBUY\tY\t<1|2> from the table's menu):
//       REBUYTHRESHOLDDONE, REBUYCOUNT\t<taken>\t<allowed> | REBUYFAILED\t<reason>
//   REBUYPERIODEXPIRED   ADDONCHIPS\t<seconds>\t<chips>\t<cost> → ADDONCHIPS\tY: MESSAGE\t<text> | REBUYFAILED\t<reason>
//   LOGOUT\t<TourID>\t<tableid>\t<email or name>\t<seat> (out of the tournament)
//   TOURNAMENTPAYOUT\t<name:chips:won:place,…>\t<hand>\t<tableid>   TOURNAMENTFINISHED\t<winner's e-mail or name>
//   VISIBLEICM\t<hand>\t<tableid> (a deal may be made) ← ICM\t<true|false> (ready to deal or not):
//       ICMAGREEDCOUNT\t<ready or accepted>\t<players in>\t<1 while an offer is out, else 0>\t<hand>\t<tableid>,
//       FINALDEAL\t<place]e-mail or name-payout|…>\t<tableid> ← ICMACCEPT\ttrue | ICMDECLINED\tfalse
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace StandInServer
{
    public partial class TableServer
    {
        /// <summary>Levels during which rebuys are open; the add-on is offered as the next one starts.</summary>
        public static int RebuyLevels = 2;
        /// <summary>How long a player out of chips has to take a rebuy, and the add-on offer's countdown.</summary>
        public static int RebuySeconds = 15;
        /// <summary>How long a deal offer waits for all to accept (the app counts down as long).</summary>
        public static int DealSeconds = 30;

        class TourneyTableInfo
        {
            public Tournament T;
            public string No;
            public RingTable Table;
        }

        /// <summary>A player's rebuys and add-on in a tournament.</summary>
        class TourneyPlayer
        {
            public int Rebuys;
            public bool AddOn, Offered;
        }

        /// <summary>A tournament's deal: who is ready, the offer out and who accepted it.</summary>
        class TourneyDeal
        {
            public HashSet<string> Ready = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public HashSet<string> Accepted = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            public List<KeyValuePair<TourneySeat, decimal>> Offer;
        }

        /// <summary>By tournament (guarded by sync).</summary>
        readonly Dictionary<Tournament, TourneyDeal> deals = new Dictionary<Tournament, TourneyDeal>();
        /// <summary>By "TourID-tableid" (guarded by sync).</summary>
        readonly Dictionary<string, TourneyTableInfo> tourneyTables = new Dictionary<string, TourneyTableInfo>();
        /// <summary>By "TourID\temail" (guarded by sync).</summary>
        readonly Dictionary<string, TourneyPlayer> tourneyPlayers = new Dictionary<string, TourneyPlayer>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The table of a tournament, or null for a ring table.</summary>
        RingTable TourneyTable(string tableId)
        {
            lock (sync) return tourneyTables.TryGetValue(tableId ?? "", out TourneyTableInfo tt) ? tt.Table : null;
        }

        TourneyTableInfo InfoOf(string tableId)
        {
            lock (sync) return tourneyTables.TryGetValue(tableId ?? "", out TourneyTableInfo tt) ? tt : null;
        }

        TourneyPlayer PlayerOf(Tournament t, string email)
        {
            string key = t.TourID + "\t" + email;
            if (!tourneyPlayers.TryGetValue(key, out TourneyPlayer p)) tourneyPlayers[key] = p = new TourneyPlayer();
            return p;
        }

        /// <summary>A JOINTBL in the tournament's form (7 fields). False for a ring table's JOINTBL.</summary>
        bool TourneyJoin(Connection conn, string[] f)
        {
            if (f.Length > 7) return false;
            string key = At(f, 2) + "-" + At(f, 3);
            var lines = new List<string>();
            lock (state.Sync)
            {
                Tournament t = state.FindTournament(Int(At(f, 2)));
                Account a = state.FindAccount(At(f, 1));
                RingTable table = null;
                lock (sync)
                {
                    if (t != null && a != null && a.UserId == At(f, 6) && Tourneys.Run(t).Started) table = TableOf(t, At(f, 3));
                    if (table == null)
                    {
                        conn.Close();
                        return true;
                    }
                    conn.Kind = "TABLE";
                    conn.Email = a.Email;
                    tableOf[conn] = key;
                    int mySeat = Array.FindIndex(table.Seats, s => s != null && Same(s, a.Email)) + 1;
                    lines.Add(string.Join("\t", "OK", At(f, 3), N(mySeat), N(nextSession++)));
                    for (int seat = 1; seat <= table.Seats.Length; seat++)
                        if (table.Seats[seat - 1] != null) lines.Add(PlayersLine(table, seat));
                    lines.Add(LevelLine(t, key));
                    lines.Add("LEVELTIME\t" + N(LevelLeft(t)));
                    lines.Add(RankLine(t, a.Email));
                    if (DealOpen(t)) lines.Add(string.Join("\t", "VISIBLEICM", N(HandNo(key)), At(f, 3)));
                    if (t.Rebuys > 0) lines.Add(string.Join("\t", "REBUYCOUNT", N(PlayerOf(t, a.Email).Rebuys), N(t.Rebuys)));
                }
            }
            foreach (string line in lines) conn.Send(line);
            JoinedDuringHand(conn, key);
            return true;
        }

        /// <summary>The table's seats from the tournament's seating, made at the first join. Call with state.Sync and sync held.</summary>
        RingTable TableOf(Tournament t, string no)
        {
            string key = t.TourID + "-" + no;
            if (tourneyTables.TryGetValue(key, out TourneyTableInfo tt)) return tt.Table;
            List<TourneySeat> seats = Tourneys.Run(t).Seats.Where(s => s.TableId == no && s.Place == 0).ToList();
            if (seats.Count == 0) return null;
            int size = t.IsSitAndGo ? Math.Max(t.MaxPlayers, 2) : Tourneys.TableSize;
            var table = new RingTable
            {
                TableId = key, Name = t.Name, GameID = t.GameID, MoneyType = t.MoneyType, Limit = HoleCards(t.GameID) > 2 ? "PL" : "NL",
                MaxPlayers = size, MaxBuyIn = t.StartingChips, Seats = new string[size],
            };
            for (int i = 0; i < seats.Count; i++)
            {
                table.Seats[i] = seats[i].Email ?? seats[i].Name;
                Stacks(key)[i + 1] = seats[i].Chips;
            }
            tourneyTables[key] = new TourneyTableInfo { T = t, No = no, Table = table };
            SetBlinds(t, table);
            return table;
        }

        static void SetBlinds(Tournament t, RingTable table)
        {
            string[] b = Tourneys.Blinds(t, Tourneys.Run(t).Level).Split('/');
            table.SmallBlind = Dec(b[0]);
            table.BigBlind = Dec(b[1]);
        }

        string LevelLine(Tournament t, string key)
        {
            string[] b = Tourneys.Blinds(t, Tourneys.Run(t).Level).Split('/');
            return string.Join("\t", "LEVEL", b[0], b[1], "0", N(HandNo(key)), key.Substring(key.IndexOf('-') + 1));
        }

        long HandNo(string key)
        {
            lock (sync) return playing.TryGetValue(key, out Hand h) ? h.Number : 0;
        }

        int LevelLeft(Tournament t)
        {
            TourneyRun run = Tourneys.Run(t);
            return Math.Max(0, Tourneys.LevelSeconds(state, t) - (int)(DateTime.UtcNow - run.LevelStartUtc).TotalSeconds);
        }

        /// <summary>The place a player finished in, or 1 + the players still in with more chips.</summary>
        int Rank(Tournament t, string who)
        {
            TourneyRun run = Tourneys.Run(t);
            TourneySeat me = run.Seats.FirstOrDefault(s => Same(s.Email ?? s.Name, who));
            if (me == null) return 0;
            return me.Place > 0 ? me.Place : 1 + run.Seats.Count(s => s.Place == 0 && s.Chips > me.Chips);
        }

        string RankLine(Tournament t, string who) => "MYRANK\tRank " + N(Rank(t, who));

        /// <summary>MYRANK for each account of the tournament at this table (those still in only, when stillIn). Call with state.Sync held.</summary>
        List<KeyValuePair<string, string>> RankLines(Tournament t, string tableNo, bool stillIn) =>
            Tourneys.Run(t).Seats.Where(s => s.Email != null && s.TableId == tableNo && (!stillIn || s.Place == 0))
                .Select(s => new KeyValuePair<string, string>(s.Email, RankLine(t, s.Email))).ToList();

        /// <summary>Before a hand at a tournament table: the blinds of the level now.</summary>
        void TourneyBlinds(string tableId)
        {
            TourneyTableInfo tt = InfoOf(tableId);
            if (tt == null) return;
            lock (state.Sync) SetBlinds(tt.T, tt.Table);
        }

        /// <summary>
        /// After a hand at a tournament table: the tournament's seats take the stacks; a player out
        /// of chips who may rebuy is offered it (or takes it by itself with auto rebuy on), the
        /// others are out of the tournament.
        /// </summary>
        void AfterTourneyHand(Hand h)
        {
            TourneyTableInfo tt = InfoOf(h.TableId);
            if (tt == null) return;
            var gone = new List<KeyValuePair<string, int>>();
            var offers = new List<string>();
            List<KeyValuePair<string, string>> ranks;
            lock (state.Sync)
            {
                TourneyRun run = Tourneys.Run(tt.T);
                lock (sync)
                {
                    for (int seat = 1; seat <= tt.Table.Seats.Length; seat++)
                    {
                        string who = tt.Table.Seats[seat - 1];
                        TourneySeat s = who == null ? null : run.Seats.FirstOrDefault(x => x.Place == 0 && Same(x.Email ?? x.Name, who));
                        if (s == null) continue;
                        Prefs p = PrefsOf(h.TableId, who);
                        s.Chips = (Stacks(h.TableId).TryGetValue(seat, out decimal stack) ? stack : 0) + p.TopUp;
                        if (s.Chips > 0) continue;
                        if (s.Email == null || RebuyRefusal(tt.T, s.Email, s.Chips) != null) gone.Add(new KeyValuePair<string, int>(who, seat));
                        else if (!PlayerOf(tt.T, s.Email).Offered) offers.Add(s.Email);
                    }
                    ranks = RankLines(tt.T, tt.No, true);
                }
            }
            foreach (var r in ranks) SendTo(h.TableId, r.Key, r.Value);
            foreach (var g in gone) Bust(tt, g.Key, g.Value);
            foreach (string email in offers) OfferRebuy(tt, email);
        }

        void OfferRebuy(TourneyTableInfo tt, string email)
        {
            bool auto;
            int times;
            string offer;
            lock (state.Sync)
            {
                Account a = state.FindAccount(email);
                lock (sync)
                {
                    PlayerOf(tt.T, email).Offered = true;
                    Prefs p = PrefsOf(tt.Table.TableId, email);
                    auto = p.AutoReload;
                    times = p.ReloadTimes;
                    offer = string.Join("\t", "ACTIVATEREBUY", N(RebuySeconds), M(Balance(tt.T, a)), M(Tourneys.EntryCost(tt.T)), M(tt.T.StartingChips),
                        N(PlayerOf(tt.T, email).Rebuys) + "/" + N(tt.T.Rebuys));
                }
            }
            if (auto && Rebuy(tt, email, times) == null) return;
            SendTo(tt.Table.TableId, email, offer);
            Task.Delay(RebuySeconds * 1000).ContinueWith(_ =>
            {
                int seat = SeatOf(tt.Table.TableId, email);
                bool broke;
                lock (sync) broke = PlayerOf(tt.T, email).Offered && seat > 0 && (Stacks(tt.Table.TableId).TryGetValue(seat, out decimal s) ? s : 0) + PrefsOf(tt.Table.TableId, email).TopUp <= 0;
                if (broke) Bust(tt, email, seat);
            });
        }

        /// <summary>Why the player may not rebuy now, or null.</summary>
        string RebuyRefusal(Tournament t, string email, decimal chips)
        {
            TourneyRun run = Tourneys.Run(t);
            if (t.Rebuys <= 0) return "This tournament has no rebuys.";
            if (run.Finished || run.Level > RebuyLevels) return "Rebuy period is over.";
            if (PlayerOf(t, email).Rebuys >= t.Rebuys) return "You have no rebuys left.";
            if (chips > t.StartingChips) return "Rebuy is open at " + M(t.StartingChips) + " chips or less.";
            return null;
        }

        static decimal Balance(Tournament t, Account a) => a == null ? 0 : t.MoneyType == "P" ? a.PlayChips : a.RealChips;

        /// <summary>A rebuy of one or two times the entry: the chips join the stack at the next hand. Null, or the refusal.</summary>
        string Rebuy(TourneyTableInfo tt, string email, int times)
        {
            string key = tt.Table.TableId, refusal;
            int seat = SeatOf(key, email);
            lock (state.Sync)
            {
                Account a = state.FindAccount(email);
                TourneySeat s = Tourneys.Run(tt.T).Seats.FirstOrDefault(x => x.Place == 0 && Same(x.Email, email));
                lock (sync)
                {
                    TourneyPlayer tp = PlayerOf(tt.T, email);
                    times = Math.Max(1, Math.Min(times, tt.T.Rebuys - tp.Rebuys));
                    decimal cost = Tourneys.EntryCost(tt.T) * times;
                    refusal = s == null || seat == 0 ? "You are not playing at this table." : RebuyRefusal(tt.T, email, s.Chips);
                    if (refusal == null && Balance(tt.T, a) < cost) refusal = "Not enough balance to rebuy.";
                    if (refusal == null)
                    {
                        if (tt.T.MoneyType == "P") a.PlayChips -= cost; else a.RealChips -= cost;
                        Tourneys.Run(tt.T).Prize += tt.T.BuyIn * times;
                        tp.Rebuys += times;
                        tp.Offered = false;
                        PrefsOf(key, email).TopUp += tt.T.StartingChips * times;
                        s.Chips += tt.T.StartingChips * times;
                    }
                }
            }
            if (refusal != null) return refusal;
            SendTo(key, email, "REBUYTHRESHOLDDONE");
            SendTo(key, email, string.Join("\t", "REBUYCOUNT", N(PlayerOf(tt.T, email).Rebuys), N(tt.T.Rebuys)));
            StartDealer(key);
            return null;
        }

        /// <summary>The add-on, offered as the level after the rebuy levels starts and open during it.</summary>
        string AddOn(TourneyTableInfo tt, string email)
        {
            string key = tt.Table.TableId;
            int seat = SeatOf(key, email);
            lock (state.Sync)
            {
                Account a = state.FindAccount(email);
                TourneySeat s = Tourneys.Run(tt.T).Seats.FirstOrDefault(x => x.Place == 0 && Same(x.Email, email));
                lock (sync)
                {
                    TourneyPlayer tp = PlayerOf(tt.T, email);
                    decimal cost = Tourneys.EntryCost(tt.T);
                    if (tt.T.Addons <= 0 || Tourneys.Run(tt.T).Level != RebuyLevels + 1 || Tourneys.Run(tt.T).Finished) return "The add-on is not open now.";
                    if (s == null || seat == 0 || tp.AddOn) return "You can not take the add-on.";
                    if (Balance(tt.T, a) < cost) return "Not enough balance for the add-on.";
                    if (tt.T.MoneyType == "P") a.PlayChips -= cost; else a.RealChips -= cost;
                    Tourneys.Run(tt.T).Prize += tt.T.BuyIn;
                    tp.AddOn = true;
                    PrefsOf(key, email).TopUp += tt.T.StartingChips;
                    s.Chips += tt.T.StartingChips;
                }
            }
            SendTo(key, email, "MESSAGE\tAdd-on of " + M(tt.T.StartingChips) + " chips taken; they join your stack at the next hand.");
            return null;
        }

        /// <summary>REBUYOK/REBUY\tY\t<1|2>, ADDONCHIPS\tY and the deal's lines at a tournament table. False for other lines.</summary>
        bool TourneyLine(Connection conn, string tableId, int seat, string[] f)
        {
            bool deal = f[0] == "ICM" || f[0] == "ICMACCEPT" || f[0] == "ICMDECLINED";
            if (!deal && f[0] != "REBUYOK" && f[0] != "REBUY" && f[0] != "ADDONCHIPS") return false;
            TourneyTableInfo tt = InfoOf(tableId);
            if (deal)
            {
                if (tt != null && seat > 0) Deal(tt.T, conn.Email, f[0], Bool(At(f, 1)));
                return true;
            }
            if (tt == null || At(f, 1) != "Y") return true;
            string refusal = f[0] == "ADDONCHIPS" ? AddOn(tt, conn.Email) : Rebuy(tt, conn.Email, Int(At(f, 2)));
            if (refusal != null) conn.Send("REBUYFAILED\t" + refusal);
            return true;
        }

        /// <summary>A player out of chips leaves the tournament (LOGOUT to the table, MYRANK to them); the last one left wins it.</summary>
        void Bust(TourneyTableInfo tt, string who, int seat)
        {
            string rank;
            bool finished, dealOpen;
            lock (state.Sync)
            {
                if (tt.Table.Seats[seat - 1] == null || !Same(tt.Table.Seats[seat - 1], who)) return;
                Tourneys.Eliminate(state, tt.T.TourID, who);
                finished = Tourneys.Run(tt.T).Finished;
                rank = RankLine(tt.T, who);
                lock (sync)
                {
                    tt.Table.Seats[seat - 1] = null;
                    Stacks(tt.Table.TableId).Remove(seat);
                    deals.Remove(tt.T);
                    dealOpen = DealOpen(tt.T);
                }
            }
            Broadcast(tt.Table.TableId, string.Join("\t", "LOGOUT", N(tt.T.TourID), tt.No, who, N(seat)));
            SendTo(tt.Table.TableId, who, rank);
            if (finished) Finished(tt.T);
            else if (dealOpen) Broadcast(tt.Table.TableId, string.Join("\t", "VISIBLEICM", N(HandNo(tt.Table.TableId)), tt.No));
        }

        /// <summary>The tournament finished: to each of its tables the players' places (MYRANK), the payouts and the winner.</summary>
        void Finished(Tournament t)
        {
            string winner, payout;
            List<TourneyTableInfo> tables;
            lock (state.Sync)
            {
                TourneyRun run = Tourneys.Run(t);
                TourneySeat first = run.Seats.First(s => s.Place == 1);
                winner = first.Email ?? first.Name;
                payout = string.Join(",", run.Seats.Where(s => s.Place > 0).OrderBy(s => s.Place)
                    .Select(s => string.Join(":", GameServer.Field(s.Name).Replace(":", " "), M(s.Chips), M(s.Won), N(s.Place))));
                lock (sync)
                {
                    tables = tourneyTables.Values.Where(x => x.T == t).ToList();
                }
            }
            foreach (TourneyTableInfo tt in tables)
            {
                long hand;
                lock (sync) hand = lastHand.TryGetValue(tt.Table.TableId, out Hand h) ? h.Number : 0;
                List<KeyValuePair<string, string>> ranks;
                lock (state.Sync) ranks = RankLines(t, tt.No, false);
                foreach (var r in ranks) SendTo(tt.Table.TableId, r.Key, r.Value);
                Broadcast(tt.Table.TableId, string.Join("\t", "TOURNAMENTPAYOUT", payout, N(hand), tt.No));
                Broadcast(tt.Table.TableId, "TOURNAMENTFINISHED\t" + winner);
            }
        }

        /// <summary>From the bubble on: no more players than the places paid and one, all at one table.</summary>
        static bool DealOpen(Tournament t)
        {
            TourneyRun run = Tourneys.Run(t);
            var left = run.Seats.Where(s => s.Place == 0).ToList();
            return run.Started && !run.Finished && left.Count >= 2 && left.Count <= Tourneys.Shares(run).Length + 1 && left.Select(s => s.TableId).Distinct().Count() == 1;
        }

        /// <summary>
        /// ICM true/false (ready to deal or not), ICMACCEPT true and ICMDECLINED: when all the
        /// players still in are ready the ICM payouts are offered (FINALDEAL); when all accept
        /// the tournament ends with them; a refusal, or no answer from all within DealSeconds,
        /// ends the offer and play goes on.
        /// </summary>
        void Deal(Tournament t, string email, string line, bool yes)
        {
            string offer = null, count;
            bool done;
            TourneyDeal d;
            List<TourneyTableInfo> tables;
            lock (state.Sync)
            {
                TourneyRun run = Tourneys.Run(t);
                lock (sync)
                {
                    if (!DealOpen(t)) return;
                    if (!deals.TryGetValue(t, out d)) deals[t] = d = new TourneyDeal();
                    if (line == "ICMACCEPT") { if (d.Offer != null && yes) d.Accepted.Add(email); }
                    else if (yes) d.Ready.Add(email);
                    else
                    {
                        if (email == null) d.Ready.Clear(); else d.Ready.Remove(email);
                        d.Offer = null;
                        d.Accepted.Clear();
                    }
                    List<TourneySeat> left = run.Seats.Where(s => s.Place == 0).ToList();
                    if (d.Offer == null && left.All(s => s.Email == null || d.Ready.Contains(s.Email)))
                    {
                        d.Offer = Tourneys.Icm(run);
                        offer = "FINALDEAL\t" + string.Join("|", d.Offer.Select((x, i) => N(i + 1) + "]" + GameServer.Field(x.Key.Email ?? x.Key.Name).Replace("]", " ").Replace("-", " ") + "-" + M(x.Value)));
                    }
                    done = d.Offer != null && left.All(s => s.Email == null || d.Accepted.Contains(s.Email));
                    int agreed = left.Count(s => s.Email == null || (d.Offer != null ? d.Accepted : d.Ready).Contains(s.Email));
                    count = string.Join("\t", "ICMAGREEDCOUNT", N(agreed), N(left.Count), d.Offer != null && !done ? "1" : "0");
                    tables = tourneyTables.Values.Where(x => x.T == t).ToList();
                }
            }
            foreach (TourneyTableInfo tt in tables)
            {
                Broadcast(tt.Table.TableId, string.Join("\t", count, N(HandNo(tt.Table.TableId)), tt.No));
                if (offer != null) Broadcast(tt.Table.TableId, offer + "\t" + tt.No);
            }
            if (done)
            {
                lock (state.Sync)
                {
                    Tourneys.Deal(state, t, d.Offer);
                    lock (sync)
                    {
                        deals.Remove(t);
                        foreach (TourneyTableInfo tt in tables)
                        {
                            Stacks(tt.Table.TableId).Clear();
                            Array.Clear(tt.Table.Seats, 0, tt.Table.Seats.Length);
                        }
                    }
                }
                Finished(t);
            }
            else if (offer != null)
            {
                List<KeyValuePair<TourneySeat, decimal>> made = d.Offer;
                Task.Delay(DealSeconds * 1000).ContinueWith(_ =>
                {
                    bool lapsed;
                    lock (sync) lapsed = deals.TryGetValue(t, out TourneyDeal now) && now.Offer == made;
                    if (lapsed) Deal(t, null, "ICM", false); // the offer lapses: all are asked to be ready again
                });
            }
        }

        /// <summary>The tournament's level went up: LEVEL and LEVELTIME to its tables; after the rebuy levels the add-on is offered.</summary>
        public void TourneyLevel(Tournament t)
        {
            List<TourneyTableInfo> tables;
            lock (sync) tables = tourneyTables.Values.Where(x => x.T == t).ToList();
            int level;
            lock (state.Sync) level = Tourneys.Run(t).Level;
            foreach (TourneyTableInfo tt in tables)
            {
                string key = tt.Table.TableId;
                string levelLine, time;
                lock (state.Sync)
                {
                    levelLine = LevelLine(t, key);
                    time = "LEVELTIME\t" + N(LevelLeft(t));
                }
                Broadcast(key, levelLine);
                Broadcast(key, time);
                if (level != RebuyLevels + 1) continue;
                if (t.Rebuys > 0) Broadcast(key, "REBUYPERIODEXPIRED");
                if (t.Addons <= 0) continue;
                List<string> humans;
                lock (state.Sync) humans = tt.Table.Seats.Where(s => s != null && state.FindAccount(s) != null).ToList();
                foreach (string email in humans)
                {
                    bool auto;
                    lock (sync) auto = PrefsOf(key, email).AutoAddOn;
                    if (auto && AddOn(tt, email) == null) continue;
                    SendTo(key, email, string.Join("\t", "ADDONCHIPS", N(Math.Min(RebuySeconds, LevelLeft(t))), M(t.StartingChips), M(Tourneys.EntryCost(t))));
                }
            }
        }
    }
}
