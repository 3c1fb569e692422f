// Stand-in server, the table part of the game protocol: a connection whose first line is JOINTBL
// watches a ring table; RESERVE/UNRESERVE hold a seat while the buy-in is chosen, LOGIN takes it
// with a buy-in from the account's balance, STANDUPWATCHER and LOGGEDOUTPLAYER give the seat up
// (the stack goes back to the balance). Lines as the app's GameTablesViewModel parses them:
//   OK\t<tableid>\t<my seat, 0 = watcher>\t<session id>
//   PLAYERS\t<name>\t<stack>\t<seat>\t<email>\t<dealer True|False>\t<avatar>\t<hole cards, -1 = none>\t<sitting out True|False>\t<user id>
//   RESERVEDSEATS\t<seat,seat...>   SEATRESERVED\t<seat>   SEATUNRESERVED\t<seat>   SENDCREDITFORM\t<seat>
//   FREESEAT\t<seat>   INSUFFICIENTBALANCE\t<seat>\t<message>   INSUFFICIENTCREDIT\t<seat>\t<message>
//   LOGOUT\t<GameID>\t<tableid>\t<email>\t<seat>   CLEARSTANDUPNSITOUT\t<email>
//   TBLSPONSOR\t<tableid>\t<logo>\t<page> (a table with a sponsor in the data file; its page opens on a tap of the logo)
// Seeded players (RingTables[].Seated) sit with the table's maximum buy-in.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace StandInServer
{
    public partial class TableServer
    {
        readonly ServerState state;
        readonly object sync = new object();
        /// <summary>The table each table connection watches.</summary>
        readonly Dictionary<Connection, string> tableOf = new Dictionary<Connection, string>();
        /// <summary>Stacks by table and seat.</summary>
        readonly Dictionary<string, Dictionary<int, decimal>> stacks = new Dictionary<string, Dictionary<int, decimal>>();
        /// <summary>Reserved seats by table: seat → e-mail.</summary>
        readonly Dictionary<string, Dictionary<int, string>> reserved = new Dictionary<string, Dictionary<int, string>>();
        long nextSession = 1000;

        public TableServer(ServerState state)
        {
            this.state = state;
        }

        /// <summary>JOINTBL\temail\tGameID\ttableid\tMoneyType\tStakeType\tMaxplayers\tIP\tUserId.</summary>
        public void Join(Connection conn, string[] f)
        {
            if (TourneyJoin(conn, f)) return;
            string email = At(f, 1), tableId = At(f, 3), userId = At(f, 8);
            RingTable t;
            var lines = new List<string>();
            lock (state.Sync)
            {
                Account a = state.FindAccount(email);
                t = state.FindTable(tableId);
                if (a == null || t == null || (userId != "" && a.UserId != userId))
                {
                    conn.Close();
                    return;
                }
                conn.Kind = "TABLE";
                conn.Email = a.Email;
                int mySeat = Array.FindIndex(t.Seats, s => s != null && string.Equals(s, a.Email, StringComparison.OrdinalIgnoreCase)) + 1;
                if (mySeat == 0) state.Watch(t.TableId, a.Email);
                lock (sync)
                {
                    tableOf[conn] = t.TableId;
                    lines.Add(string.Join("\t", "OK", t.TableId, mySeat.ToString(CultureInfo.InvariantCulture), (nextSession++).ToString(CultureInfo.InvariantCulture)));
                    for (int seat = 1; seat <= t.Seats.Length; seat++)
                    {
                        if (t.Seats[seat - 1] != null) lines.Add(PlayersLine(t, seat));
                    }
                    Dictionary<int, string> held = Reserved(t.TableId);
                    if (held.Count > 0) lines.Add("RESERVEDSEATS\t" + string.Join(",", held.Keys.OrderBy(k => k)));
                    if (mySeat == 0 && !t.Seats.Contains(null)) lines.Add("TABLEFULL");
                    if (t.SponsorLogo != "") lines.Add(string.Join("\t", "TBLSPONSOR", t.TableId, t.SponsorLogo, t.SponsorLink));
                }
            }
            foreach (string line in lines) conn.Send(line);
            TableInfo(t.TableId);
            JoinedDuringHand(conn, t.TableId);
        }

        /// <summary>The table lines after JOINTBL. False for a line that is not a table command.</summary>
        public bool Dispatch(Connection conn, string[] f)
        {
            if (conn.Kind != "TABLE") return false;
            switch (f[0])
            {
                case "RESERVE": Reserve(conn, f); return true;
                case "UNRESERVE": Unreserve(conn, At(f, 2)); return true;
                case "LOGIN": Login(conn, f); return true;
                case "STANDUPWATCHER": StandUp(conn, false); return true;
                case "LOGGEDOUTPLAYER": StandUp(conn, true); return true;
                default: return DealerLine(conn, f) || ExtraLine(conn, f);
            }
        }

        /// <summary>A table connection closed: its watcher and reservations go; a seated player keeps the seat.</summary>
        public void Dropped(Connection conn)
        {
            string tableId;
            lock (sync)
            {
                if (!tableOf.TryGetValue(conn, out tableId)) return;
                tableOf.Remove(conn);
                positions.Remove(conn);
            }
            if (conn.Email != null) state.Unwatch(tableId, conn.Email);
            foreach (int seat in ReleaseReservations(tableId, conn.Email)) Broadcast(tableId, "SEATUNRESERVED\t" + seat);
            TableInfo(tableId);
        }

        /// <summary>RESERVE\temail\tseat\tGameID\ttableid\t0\tMoneyType\tMinStake\tMaxStake\tMin_Limit.</summary>
        void Reserve(Connection conn, string[] f)
        {
            string tableId = TableOf(conn);
            int seat = Int(At(f, 2));
            bool free;
            lock (state.Sync)
            {
                RingTable t = state.FindTable(tableId);
                lock (sync)
                {
                    Dictionary<int, string> held = Reserved(tableId);
                    free = t != null && seat >= 1 && seat <= t.Seats.Length && t.Seats[seat - 1] == null
                        && !t.IsSeated(conn.Email) && (!held.TryGetValue(seat, out string who) || Same(who, conn.Email));
                    if (free)
                    {
                        foreach (int mine in held.Where(p => Same(p.Value, conn.Email)).Select(p => p.Key).ToList()) held.Remove(mine);
                        held[seat] = conn.Email;
                    }
                }
            }
            if (!free)
            {
                conn.Send("FREESEAT\t" + seat);
                return;
            }
            Broadcast(tableId, "SEATRESERVED\t" + seat);
            conn.Send("SENDCREDITFORM\t" + seat);
        }

        void Unreserve(Connection conn, string seatText)
        {
            string tableId = TableOf(conn);
            int seat = Int(seatText);
            bool released;
            lock (sync)
            {
                Dictionary<int, string> held = Reserved(tableId);
                released = held.TryGetValue(seat, out string who) && Same(who, conn.Email) && held.Remove(seat);
            }
            if (released) Broadcast(tableId, "SEATUNRESERVED\t" + seat);
        }

        /// <summary>LOGIN\temail\tseat\tGameID\ttableid\tbuy-in\tMoneyType\tMinStake\tMaxStake\tMin_Limit.</summary>
        void Login(Connection conn, string[] f)
        {
            string tableId = TableOf(conn);
            int seat = Int(At(f, 2));
            decimal buyIn = Dec(At(f, 5));
            string refusal = null, refusalKind = "INSUFFICIENTCREDIT", playersLine = null;
            long session = 0;
            lock (state.Sync)
            {
                RingTable t = state.FindTable(tableId);
                Account a = state.FindAccount(conn.Email);
                if (t == null || a == null) return;
                bool real = t.MoneyType == "R";
                decimal balance = real ? a.RealChips : a.PlayChips;
                if (buyIn < t.MinBuyIn || buyIn > t.MaxBuyIn)
                {
                    refusal = "Buy-in must be between " + WebApi.Num(t.MinBuyIn) + " and " + WebApi.Num(t.MaxBuyIn) + ".";
                }
                else if (buyIn > balance)
                {
                    refusalKind = "INSUFFICIENTBALANCE";
                    refusal = "Insufficient balance.";
                }
                else
                {
                    lock (sync)
                    {
                        Dictionary<int, string> held = Reserved(tableId);
                        if (held.TryGetValue(seat, out string who) && !Same(who, a.Email)) seat = 0;
                        else if (seat > 0 && state.SeatPlayer(tableId, a.Email, seat) == seat)
                        {
                            held.Remove(seat);
                            if (real) a.RealChips -= buyIn; else a.PlayChips -= buyIn;
                            Stacks(tableId)[seat] = buyIn;
                            PrefsOf(tableId, a.Email).BuyIn = buyIn;
                            playersLine = PlayersLine(t, seat);
                            session = nextSession++;
                        }
                        else seat = 0;
                    }
                }
            }
            if (refusal != null)
            {
                Unreserve(conn, At(f, 2));
                conn.Send(refusalKind + "\t" + At(f, 2) + "\t" + refusal);
                return;
            }
            if (playersLine == null)
            {
                conn.Send("FREESEAT\t" + At(f, 2));
                return;
            }
            conn.Send(string.Join("\t", "OK", tableId, seat.ToString(CultureInfo.InvariantCulture), session.ToString(CultureInfo.InvariantCulture)));
            Broadcast(tableId, playersLine);
            SeatTaken(conn, tableId);
            TableInfo(tableId);
            StartDealer(tableId);
        }

        /// <summary>Gives the seat up (stack back to the balance); on leaving, the watcher goes too.</summary>
        void StandUp(Connection conn, bool leave)
        {
            string tableId = TableOf(conn);
            string logout = null;
            lock (state.Sync)
            {
                RingTable t = state.FindTable(tableId);
                Account a = state.FindAccount(conn.Email);
                if (t == null || a == null) return;
                int seat = Array.FindIndex(t.Seats, s => s != null && Same(s, a.Email)) + 1;
                if (seat > 0 && state.UnseatPlayer(tableId, a.Email))
                {
                    lock (sync)
                    {
                        Dictionary<int, decimal> table = Stacks(tableId);
                        decimal stack = table.TryGetValue(seat, out decimal s) ? s : 0;
                        table.Remove(seat);
                        stack += LeftSeat(tableId, a.Email);
                        if (t.MoneyType == "R") a.RealChips += stack; else a.PlayChips += stack;
                    }
                    logout = string.Join("\t", "LOGOUT", t.GameID.ToString(CultureInfo.InvariantCulture), tableId, a.Email, seat.ToString(CultureInfo.InvariantCulture));
                }
                if (leave) state.Unwatch(tableId, a.Email);
                else state.Watch(tableId, a.Email);
            }
            foreach (int seat in ReleaseReservations(tableId, conn.Email)) Broadcast(tableId, "SEATUNRESERVED\t" + seat);
            if (logout != null) Broadcast(tableId, logout);
            if (logout != null) Broadcast(tableId, "NOTTABLEFULL");
            if (logout != null) OfferSeat(tableId);
            if (!leave) conn.Send("CLEARSTANDUPNSITOUT\t" + conn.Email);
            if (leave)
            {
                lock (sync) tableOf.Remove(conn);
            }
            TableInfo(tableId);
        }

        // ---- helpers ----

        /// <summary>Call with state.Sync and sync held.</summary>
        string PlayersLine(RingTable t, int seat)
        {
            string who = t.Seats[seat - 1];
            Account a = state.FindAccount(who);
            Dictionary<int, decimal> table = Stacks(t.TableId);
            if (!table.TryGetValue(seat, out decimal stack)) table[seat] = stack = t.MaxBuyIn;
            return string.Join("\t", "PLAYERS", GameServer.Field(a != null ? a.ScreenName : who), WebApi.Num(stack),
                seat.ToString(CultureInfo.InvariantCulture), GameServer.Field(who), "False", a != null ? GameServer.Field(a.ProfileImage) : "", "-1", SatOut(t.TableId, who) ? "True" : "False", a != null ? a.UserId : StandInId(who));
        }

        /// <summary>A stand-in player's id: 9001 on by its place among the data file's seated stand-ins (0 for others).</summary>
        string StandInId(string name)
        {
            int i = state.Tables.SelectMany(t => t.Seated).Where(s => state.FindAccount(s) == null).Distinct(StringComparer.OrdinalIgnoreCase).ToList().FindIndex(s => Same(s, name));
            return i < 0 ? "0" : (9001 + i).ToString(CultureInfo.InvariantCulture);
        }

        IEnumerable<int> ReleaseReservations(string tableId, string email)
        {
            lock (sync)
            {
                Dictionary<int, string> held = Reserved(tableId);
                List<int> mine = held.Where(p => Same(p.Value, email)).Select(p => p.Key).ToList();
                foreach (int seat in mine) held.Remove(seat);
                return mine;
            }
        }

        void Broadcast(string tableId, string line)
        {
            List<Connection> at;
            lock (sync) at = tableOf.Where(p => p.Value == tableId).Select(p => p.Key).ToList();
            foreach (Connection c in at) c.Send(line);
        }

        string TableOf(Connection conn)
        {
            lock (sync) return tableOf.TryGetValue(conn, out string id) ? id : "";
        }

        Dictionary<int, decimal> Stacks(string tableId)
        {
            if (!stacks.TryGetValue(tableId, out var d)) stacks[tableId] = d = new Dictionary<int, decimal>();
            return d;
        }

        Dictionary<int, string> Reserved(string tableId)
        {
            if (!reserved.TryGetValue(tableId, out var d)) reserved[tableId] = d = new Dictionary<int, string>();
            return d;
        }

        static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        static int Int(string s) => int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;
        static decimal Dec(string s) => decimal.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal v) ? v : 0;
        static string At(string[] f, int i) => i < f.Length ? f[i].Trim() : "";
    }
}
