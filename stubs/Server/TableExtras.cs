// Stand-in server, the table lines around the game: chat, emojis, the seat's avatar, the player's
// table settings (kept per player and table), top-up, sit out and back, the waiting list, and the
// invitation broadcast on the lobby socket. Lines as the app's GameTablesViewModel and GameTable read them:
//   CHAT\t<sender's e-mail>><text>\t<sender's seat, 0 = watcher>   (to every connection at the table;
//       the table shows the seat's name, and its own lines by the e-mail)
//   EMOJI\t<sender's e-mail>\t<target seat>\t<emoji key>\t<sender's seat>
//   MYAVATAR\t<seat>\t<avatar image>
//   RELOADINFO (top-up taken from the balance; the stack grows at the next hand: CREDIT\t<email>\t<seat>\t<stack>)
//   INSUFFICIENTBALANCE|INSUFFICIENTCREDIT\t<seat>\t<message> (top-up refused)
//   IS_SITOUT\t<seat>   IS_BACK\t<seat>   (PLAYERS [8] is True while the seat sits out; it is dealt no hands)
//   WAITRANK\t<place on the waiting list>   CLEARJOINWAITLIST   SEATAVAILABLE\t<email>\t<seat> (to the first
//       waiting player when a seat frees)
//   TABLEFULL (to a watcher joining a full table, and to the table when its last seat is taken)   NOTTABLEFULL (a seat freed)
//   INVITEALL (to a player who sits down alone: friends may be invited)   DISABLEINVITE (a second player sat down)
//   GSMBROADCASTINVITATION\t<text> (to the table connections of the skin's other logged-in players)
//   GEOLOGOUT (a table that needs GPS: another connection at the table reported a position within 100 m)
//   MESSAGE\t<dealer's note> (Dealer.cs: the streets dealt and the winners, for the chat box's dealer tab)
//   TABLEINFOPLAYER\t<name>\t<buy-in>\t<stack>… (each seat)   TABLEINFOWATCHER\t<name>… (each watcher): the table's
//       stats, to the table when someone joins, sits, stands up or leaves, and after each hand
// Received: CHAT\t<text>\t<seat>; EMOJI\t<email>\t<target seat>\t<key>; MYAVATAR\t<UserId>\t<seat>;
//   STRADDLE\t<true|false>; AUTOMUCK\t<email>\t<True|False>; AUTOPOSTBLINDON|AUTOPOSTBLINDOFF\t<email>;
//   RELOADCHK[\t<email>\t<tableid>\t<1|2>] / RELOADCHKFALSE; CHKADDON|CHKADDOFF\t<email>\t<tableid>;
//   RELOADCREDIT\t<email>\t<amount>\t<tableid>; SITOUT|BACK\t<email>\t<tableid>; POSTBIGBLIND|POSTSMALLBLIND\t<email>\t<amount>
//   (back in, posting at the next hand); JOINWAIT|UNJOINWAIT\t<email>\t<tableid>; BROADCASTINVITATION\t<SkinID>\t<text>;
//   GEOLOCAITON\t<latitude>\t<longitude> (kept per connection while it watches the table).
// The dealer reads the settings where it has the notion: a straddle is posted by the seat after the
// big blind (three or more players) and acts last before the flop; auto-muck takes the show-or-muck
// question away; the tournament's auto rebuy and auto add-on take them without asking. Auto post
// blind is kept only: the dealer posts the blinds of every seat it deals in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace StandInServer
{
    public partial class TableServer
    {
        /// <summary>A player's settings and state at one table.</summary>
        class Prefs
        {
            public bool Straddle, AutoMuck, AutoPostBlind = true, AutoReload, AutoAddOn, SittingOut;
            /// <summary>Times a tournament rebuy is taken by itself (RELOADCHK's 1 or 2).</summary>
            public int ReloadTimes = 1;
            /// <summary>Chips bought that join the stack at the next hand.</summary>
            public decimal TopUp;
            /// <summary>Chips brought to the seat: the buy-in, the top-ups joined, a stand-in's buys.</summary>
            public decimal BuyIn;
        }

        /// <summary>By table and player (guarded by sync).</summary>
        readonly Dictionary<string, Prefs> prefs = new Dictionary<string, Prefs>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Call with sync held.</summary>
        Prefs PrefsOf(string tableId, string who)
        {
            string key = tableId + "\t" + who;
            if (!prefs.TryGetValue(key, out Prefs p)) prefs[key] = p = new Prefs();
            return p;
        }

        bool SatOut(string tableId, string who)
        {
            lock (sync) return who != null && prefs.TryGetValue(tableId + "\t" + who, out Prefs p) && p.SittingOut;
        }

        bool AutoMuck(string tableId, string who)
        {
            lock (sync) return prefs.TryGetValue(tableId + "\t" + who, out Prefs p) && p.AutoMuck;
        }

        /// <summary>The player left the seat: no longer sitting out; the top-up not yet played comes back.</summary>
        decimal LeftSeat(string tableId, string who)
        {
            lock (sync)
            {
                Prefs p = PrefsOf(tableId, who);
                decimal back = p.TopUp;
                p.TopUp = 0;
                p.SittingOut = false;
                return back;
            }
        }

        RingTable AnyTable(string tableId) => state.FindTable(tableId) ?? TourneyTable(tableId);

        int SeatOf(string tableId, string who)
        {
            lock (state.Sync)
            {
                RingTable t = AnyTable(tableId);
                return t == null || who == null ? 0 : Array.FindIndex(t.Seats, s => s != null && Same(s, who)) + 1;
            }
        }

        /// <summary>The received lines listed at the top of this file and the tournament's answers. False for other lines.</summary>
        bool ExtraLine(Connection conn, string[] f)
        {
            string tableId = TableOf(conn);
            int seat = SeatOf(tableId, conn.Email);
            switch (f[0])
            {
                case "CHAT":
                    if (At(f, 1) != "") Broadcast(tableId, "CHAT\t" + conn.Email + ">" + At(f, 1) + "\t" + N(seat));
                    return true;
                case "EMOJI":
                    int target = Int(At(f, 2));
                    if (target > 0 && SeatHolder(tableId, target) != null && At(f, 3) != "")
                        Broadcast(tableId, string.Join("\t", "EMOJI", conn.Email, N(target), At(f, 3), N(seat)));
                    return true;
                case "MYAVATAR":
                    string image;
                    lock (state.Sync) image = state.FindAccount(conn.Email) is Account a && a.UserId == At(f, 1) ? a.ProfileImage ?? "" : null;
                    if (seat > 0 && image != null) Broadcast(tableId, "MYAVATAR\t" + N(seat) + "\t" + GameServer.Field(image));
                    return true;
                case "STRADDLE": Set(conn, p => p.Straddle = Bool(At(f, 1))); return true;
                case "AUTOMUCK": Set(conn, p => p.AutoMuck = Bool(At(f, 2))); return true;
                case "AUTOPOSTBLINDON":
                case "AUTOPOSTBLINDOFF": Set(conn, p => p.AutoPostBlind = f[0] == "AUTOPOSTBLINDON"); return true;
                case "RELOADCHK":
                case "RELOADCHKFALSE": Set(conn, p => { p.AutoReload = f[0] == "RELOADCHK"; p.ReloadTimes = Math.Max(1, Int(At(f, 3))); }); return true;
                case "CHKADDON":
                case "CHKADDOFF": Set(conn, p => p.AutoAddOn = f[0] == "CHKADDON"); return true;
                case "RELOADCREDIT": TopUp(conn, tableId, seat, Dec(At(f, 2))); return true;
                case "SITOUT":
                case "BACK":
                case "POSTBIGBLIND":
                case "POSTSMALLBLIND": SitOut(tableId, seat, conn.Email, f[0]); return true;
                case "JOINWAIT":
                case "UNJOINWAIT": WaitList(conn, tableId, f[0] == "JOINWAIT"); return true;
                case "GEOLOCAITON": Located(conn, tableId, At(f, 1), At(f, 2)); return true;
                default: return TourneyLine(conn, tableId, seat, f);
            }
        }

        string SeatHolder(string tableId, int seat)
        {
            lock (state.Sync)
            {
                RingTable t = AnyTable(tableId);
                return t != null && seat <= t.Seats.Length ? t.Seats[seat - 1] : null;
            }
        }

        void Set(Connection conn, Action<Prefs> change)
        {
            lock (sync) change(PrefsOf(TableOf(conn), conn.Email));
        }

        /// <summary>RELOADCREDIT: the amount leaves the balance now and joins the stack at the next hand, within the table's maximum buy-in.</summary>
        void TopUp(Connection conn, string tableId, int seat, decimal amount)
        {
            string answer = null;
            lock (state.Sync)
            {
                RingTable t = state.FindTable(tableId);
                Account a = state.FindAccount(conn.Email);
                if (t == null || a == null || seat == 0) return;
                bool real = t.MoneyType == "R";
                lock (sync)
                {
                    Prefs p = PrefsOf(tableId, a.Email);
                    decimal stack = Stacks(tableId).TryGetValue(seat, out decimal s) ? s : 0;
                    if (amount <= 0 || stack + p.TopUp + amount > t.MaxBuyIn)
                        answer = "INSUFFICIENTCREDIT\t" + N(seat) + "\tThe stack can be topped up to " + M(t.MaxBuyIn) + " at most.";
                    else if (amount > (real ? a.RealChips : a.PlayChips))
                        answer = "INSUFFICIENTBALANCE\t" + N(seat) + "\tInsufficient balance.";
                    else
                    {
                        if (real) a.RealChips -= amount; else a.PlayChips -= amount;
                        p.TopUp += amount;
                        answer = "RELOADINFO";
                    }
                }
            }
            conn.Send(answer);
        }

        /// <summary>SITOUT from the next hand; BACK (or a blind posted) deals the seat in again when it has chips.</summary>
        void SitOut(string tableId, int seat, string who, string line)
        {
            bool out_ = line == "SITOUT";
            if (seat == 0) return;
            lock (sync)
            {
                Prefs p = PrefsOf(tableId, who);
                decimal stack = Stacks(tableId).TryGetValue(seat, out decimal s) ? s : 0;
                if (!out_ && stack + p.TopUp <= 0) return;
                p.SittingOut = out_;
            }
            Broadcast(tableId, (out_ ? "IS_SITOUT\t" : "IS_BACK\t") + N(seat));
            if (!out_) StartDealer(tableId);
        }

        /// <summary>Before each hand: the top-ups join the stacks (and the tournament's blinds are set).</summary>
        void BeforeHand(string tableId)
        {
            TourneyBlinds(tableId);
            var lines = new List<string>();
            lock (state.Sync)
            {
                RingTable t = AnyTable(tableId);
                lock (sync)
                {
                    for (int seat = 1; t != null && seat <= t.Seats.Length; seat++)
                    {
                        string who = t.Seats[seat - 1];
                        if (who == null || !prefs.TryGetValue(tableId + "\t" + who, out Prefs p) || p.TopUp <= 0) continue;
                        Dictionary<int, decimal> table = Stacks(tableId);
                        table[seat] = (table.TryGetValue(seat, out decimal s) ? s : 0) + p.TopUp;
                        p.BuyIn += p.TopUp;
                        p.TopUp = 0;
                        lines.Add(string.Join("\t", "CREDIT", who, N(seat), M(table[seat])));
                    }
                }
            }
            foreach (string line in lines) Broadcast(tableId, line);
        }

        /// <summary>After the blinds: the player after the big blind who straddles posts twice the big blind and acts last before the flop.</summary>
        Player Straddle(Hand h, Player bb)
        {
            if (h.Players.Count < 3) return null;
            Player utg = h.Players[(h.Players.IndexOf(bb) + 1) % h.Players.Count];
            bool straddle;
            lock (sync) straddle = utg.Human && PrefsOf(h.TableId, utg.Who).Straddle;
            if (!straddle || utg.Stack <= 2 * h.Table.BigBlind) return null;
            Pay(h, utg, 2 * h.Table.BigBlind);
            h.CurrentBet = utg.Bet;
            h.Record.Actions.Add(new HandAction { Street = h.Street, Seat = utg.Seat, Name = utg.Name, Action = "Straddle", Amount = utg.Bet, Stack = utg.Stack });
            Announce(h, utg, "Straddle");
            return utg;
        }

        /// <summary>A seat was taken: alone, the player may invite friends; with a second player that offer goes; a full table is told so.</summary>
        void SeatTaken(Connection conn, string tableId)
        {
            int seated;
            bool full;
            lock (state.Sync)
            {
                RingTable t = state.FindTable(tableId);
                if (t == null) return;
                seated = t.SeatedCount;
                full = !t.Seats.Contains(null);
            }
            if (seated == 1) conn.Send("INVITEALL");
            else if (seated == 2) Broadcast(tableId, "DISABLEINVITE");
            if (full) Broadcast(tableId, "TABLEFULL");
        }

        /// <summary>The table's stats to each connection there: the seats' names, buy-ins and stacks, and the watchers' names.</summary>
        void TableInfo(string tableId)
        {
            string players = "TABLEINFOPLAYER", watchers = "TABLEINFOWATCHER";
            lock (state.Sync)
            {
                RingTable t = state.FindTable(tableId);
                if (t == null) return;
                lock (sync)
                {
                    for (int seat = 1; seat <= t.Seats.Length; seat++)
                    {
                        if (t.Seats[seat - 1] is string who)
                            players += "\t" + GameServer.Field(state.FindAccount(who)?.ScreenName ?? who) + "\t" + M(BuyIn(t, who)) + "\t" + M(Stacks(tableId).TryGetValue(seat, out decimal s) ? s : t.MaxBuyIn);
                    }
                    foreach (string who in t.Watchers) watchers += "\t" + GameServer.Field(state.FindAccount(who)?.ScreenName ?? who);
                }
            }
            Broadcast(tableId, players);
            Broadcast(tableId, watchers);
        }

        /// <summary>The chips the seat brought (a seeded stand-in sits with the maximum buy-in). Call with sync held.</summary>
        decimal BuyIn(RingTable t, string who) => prefs.TryGetValue(t.TableId + "\t" + who, out Prefs p) && p.BuyIn > 0 ? p.BuyIn : t.MaxBuyIn;

        void WaitList(Connection conn, string tableId, bool join)
        {
            string line;
            lock (state.Sync)
            {
                RingTable t = state.FindTable(tableId);
                if (t == null || t.IsSeated(conn.Email)) return;
                if (!join) t.WaitingList.RemoveAll(e => Same(e, conn.Email));
                else if (!t.WaitingList.Any(e => Same(e, conn.Email))) t.WaitingList.Add(conn.Email);
                line = join ? "WAITRANK\t" + N(t.WaitingList.FindIndex(e => Same(e, conn.Email)) + 1) : "CLEARJOINWAITLIST";
            }
            conn.Send(line);
        }

        /// <summary>A seat freed: the first on the waiting list (not seated meanwhile) is told which.</summary>
        void OfferSeat(string tableId)
        {
            string email;
            int seat;
            lock (state.Sync)
            {
                RingTable t = state.FindTable(tableId);
                if (t == null) return;
                t.WaitingList.RemoveAll(e => t.IsSeated(e));
                seat = Array.IndexOf(t.Seats, null) + 1;
                if (seat == 0 || t.WaitingList.Count == 0) return;
                email = t.WaitingList[0];
            }
            SendTo(tableId, email, string.Join("\t", "SEATAVAILABLE", email, N(seat)));
        }

        /// <summary>The last position of each table connection (guarded by sync).</summary>
        readonly Dictionary<Connection, (double Lat, double Lon)> positions = new Dictionary<Connection, (double, double)>();

        /// <summary>GEOLOCAITON at a table that needs GPS: refused (GEOLOGOUT) when another player there is within 100 m.</summary>
        void Located(Connection conn, string tableId, string lat, string lon)
        {
            bool gps;
            lock (state.Sync) gps = state.FindTable(tableId)?.GPS == true;
            if (!gps || !double.TryParse(lat, NumberStyles.Float, CultureInfo.InvariantCulture, out double la)
                || !double.TryParse(lon, NumberStyles.Float, CultureInfo.InvariantCulture, out double lo)) return;
            bool near;
            lock (sync)
            {
                positions[conn] = (la, lo);
                near = positions.Any(p => p.Key != conn && !Same(p.Key.Email, conn.Email) && tableOf.TryGetValue(p.Key, out string t) && t == tableId
                    && Metres(p.Value.Lat, p.Value.Lon, la, lo) < 100);
            }
            if (near) conn.Send("GEOLOGOUT");
        }

        static double Metres(double lat1, double lon1, double lat2, double lon2)
        {
            double rad = Math.PI / 180, dLat = (lat2 - lat1) * rad, dLon = (lon2 - lon1) * rad;
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(lat1 * rad) * Math.Cos(lat2 * rad) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 6371000 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        /// <summary>A line to every table connection of a player.</summary>
        public void SendToPlayer(string email, string line)
        {
            List<Connection> to;
            lock (sync) to = tableOf.Keys.Where(c => Same(c.Email, email)).ToList();
            foreach (Connection c in to) c.Send(line);
        }

        static bool Bool(string s) => bool.TryParse(s, out bool b) && b;
    }

    public partial class GameServer
    {
        /// <summary>BROADCASTINVITATION\t<SkinID>\t<text> from a lobby connection: to the skin's other logged-in players.</summary>
        void Invite(Connection conn, string[] f)
        {
            if (conn.Kind != "LOBBY" || At(f, 2) == "") return;
            List<string> online;
            lock (connLock) online = lobby.Keys.Where(e => !string.Equals(e, conn.Email, StringComparison.OrdinalIgnoreCase)).ToList();
            lock (state.Sync)
            {
                Account me = state.FindAccount(conn.Email);
                online = online.Where(e => me != null && state.FindAccount(e)?.SkinID == me.SkinID).ToList();
            }
            foreach (string email in online) tables.SendToPlayer(email, "GSMBROADCASTINVITATION\t" + Field(At(f, 2)));
        }

        /// <summary>A tournament's level went up.</summary>
        public void TourneyLevel(Tournament t) => tables.TourneyLevel(t);
    }
}
