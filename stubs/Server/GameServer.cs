// Stand-in server for the app's game server, written for this project: the lobby and the game
// tables on ONE TCP port of 127.0.0.1. Lines are tab-separated fields ending in "\n". The server
// buffers partial reads, splits on "\n", strips "\r", ignores blank lines, and writes each whole
// line (ending "\n") in one Write call, because the client drops chunks without "\n".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace StandInServer
{
    /// <summary>One client connection: a lobby connection (after LOBBYLOGIN) or a table connection (after JOINTBL).</summary>
    public class Connection
    {
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly object writeLock = new object();
        bool closed;

        /// <summary>"" until the first known line, then "LOBBY" or "TABLE".</summary>
        public string Kind = "";
        /// <summary>The account (e-mail) a lobby connection is bound to.</summary>
        public string Email;

        public Connection(TcpClient client)
        {
            this.client = client;
            client.NoDelay = true;
            stream = client.GetStream();
        }

        public NetworkStream Stream => stream;
        public bool IsClosed => closed;

        /// <summary>Writes one line (fields already joined with tabs); "\n" is added. False when closed.</summary>
        public bool Send(string line)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(line + "\n");
            lock (writeLock)
            {
                if (closed) return false;
                try { stream.Write(bytes, 0, bytes.Length); }
                catch (Exception) { return false; }
            }
            ServerHost.Log?.Invoke("TCP > " + (Email ?? "?") + " " + line.Replace('\t', ' '));
            return true;
        }

        public void Close()
        {
            lock (writeLock)
            {
                if (closed) return;
                closed = true;
                try { client.Client.Shutdown(SocketShutdown.Both); } catch (Exception) { }
                try { client.Close(); } catch (Exception) { }
            }
        }
    }

    public partial class GameServer
    {
        readonly ServerState state;
        readonly TableServer tables;
        TcpListener listener;
        readonly object connLock = new object();
        readonly List<Connection> connections = new List<Connection>();
        /// <summary>The lobby connection of each account, by e-mail.</summary>
        readonly Dictionary<string, Connection> lobby = new Dictionary<string, Connection>(StringComparer.OrdinalIgnoreCase);

        public int Port { get; private set; }

        public GameServer(ServerState state)
        {
            this.state = state;
            tables = new TableServer(state);
        }

        public void Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public void Stop()
        {
            try { listener?.Stop(); } catch (Exception) { }
            Connection[] all;
            lock (connLock) { all = connections.ToArray(); connections.Clear(); lobby.Clear(); }
            foreach (Connection c in all) c.Close();
        }

        async Task AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                var conn = new Connection(client);
                lock (connLock) connections.Add(conn);
                _ = Task.Run(() => ReadLoop(conn));
            }
        }

        async Task ReadLoop(Connection conn)
        {
            Decoder decoder = Encoding.UTF8.GetDecoder();
            byte[] bytes = new byte[4096];
            char[] chars = new char[Encoding.UTF8.GetMaxCharCount(bytes.Length)];
            var pending = new StringBuilder();
            try
            {
                while (!conn.IsClosed)
                {
                    int n = await conn.Stream.ReadAsync(bytes, 0, bytes.Length).ConfigureAwait(false);
                    if (n <= 0) break;
                    pending.Append(chars, 0, decoder.GetChars(bytes, 0, n, chars, 0));
                    string text = pending.ToString();
                    int end = text.LastIndexOf('\n');
                    if (end < 0) continue;
                    pending.Remove(0, end + 1);
                    foreach (string raw in text.Substring(0, end).Split('\n'))
                    {
                        string line = raw.Replace("\r", "");
                        if (line.Trim().Length == 0) continue;
                        try { Dispatch(conn, line.Split('\t')); }
                        catch (Exception ex) { ServerHost.Log?.Invoke("TCP error on '" + line + "': " + ex.Message); }
                        if (conn.IsClosed) break;
                    }
                }
            }
            catch (Exception) { }
            Drop(conn);
        }

        /// <summary>
        /// Every line a client sends comes here. Later phases add their commands to this switch:
        /// the table game (a connection whose first line is JOINTBL: RESERVE, LOGIN, UNRESERVE,
        /// the actions, LOGGEDOUTPLAYER, ...), tournaments (REGISTERPLAYER, UNREGISTERPLAYER) and
        /// BROADCASTINVITATION. Unknown lines are ignored.
        /// </summary>
        void Dispatch(Connection conn, string[] f)
        {
            ServerHost.Log?.Invoke("TCP < " + (conn.Email ?? "?") + " " + string.Join(" ", f));
            switch (f[0])
            {
                // ---- lobby connection ----
                case "LOBBYLOGIN":
                    LobbyLogin(conn, At(f, 1), At(f, 2));
                    break;
                case "CREDITINFO":
                    if (conn.Kind == "LOBBY") SendCreditInfo(conn);
                    break;
                case "REFILLPLAYMONEY":
                    RefillPlayMoney(conn, At(f, 1));
                    break;
                case "LOGOUT":
                    if (conn.Kind == "LOBBY" && (At(f, 1) == "" || string.Equals(At(f, 1), conn.Email, StringComparison.OrdinalIgnoreCase)))
                    {
                        Unbind(conn);
                        conn.Close();
                    }
                    break;

                case "REGISTERPLAYER": Tourneys.Register(state, this, conn, f); break;
                case "UNREGISTERPLAYER": Tourneys.Unregister(state, this, conn, f); break;
                case "BROADCASTINVITATION": Invite(conn, f); break;

                // ---- table connection ----
                case "JOINTBL":
                    // JOINTBL\temail\tGameID\ttableid\tMoneyType\tStakeType\tMaxplayers\tIP\tUserId:
                    // a game-table connection; TableServer answers with the table's state.
                    if (conn.Kind == "") conn.Kind = "TABLE";
                    if (conn.Kind == "TABLE") tables.Join(conn, f);
                    break;

                default:
                    tables.Dispatch(conn, f);
                    break;
            }
        }

        void LobbyLogin(Connection conn, string email, string userId)
        {
            Account a;
            lock (state.Sync) a = state.FindAccount(email);
            if (a == null || a.UserId != userId || conn.Kind == "TABLE")
            {
                conn.Close();
                return;
            }
            Connection old = null;
            lock (connLock)
            {
                if (conn.Email != null && !string.Equals(conn.Email, a.Email, StringComparison.OrdinalIgnoreCase)
                    && lobby.TryGetValue(conn.Email, out Connection mine) && mine == conn)
                {
                    lobby.Remove(conn.Email);
                }
                if (lobby.TryGetValue(a.Email, out Connection existing) && existing != conn) old = existing;
                lobby[a.Email] = conn;
                conn.Kind = "LOBBY";
                conn.Email = a.Email;
            }
            if (old != null)
            {
                old.Send("LOGOUT");
                old.Close();
            }
            SendCreditInfo(conn);
        }

        void SendCreditInfo(Connection conn)
        {
            string line;
            lock (state.Sync)
            {
                Account a = state.FindAccount(conn.Email);
                if (a == null) return;
                line = string.Join("\t", "CREDITINFO", WebApi.Num(a.RealChips), WebApi.Num(a.PlayChips), WebApi.Num(a.TourneyChips), WebApi.Num(a.VIPChips));
            }
            conn.Send(line);
        }

        /// <summary>Tops a play-money account's play chips up to the refill amount. Sends nothing (the client asks CREDITINFO).</summary>
        void RefillPlayMoney(Connection conn, string email)
        {
            if (conn.Kind != "LOBBY" || !string.Equals(email, conn.Email, StringComparison.OrdinalIgnoreCase)) return;
            lock (state.Sync)
            {
                Account a = state.FindAccount(email);
                if (a != null && a.IsPlayMoney && a.PlayChips < state.PlayMoneyRefill) a.PlayChips = state.PlayMoneyRefill;
            }
        }

        void Unbind(Connection conn)
        {
            lock (connLock)
            {
                if (conn.Email != null && lobby.TryGetValue(conn.Email, out Connection c) && c == conn) lobby.Remove(conn.Email);
            }
        }

        void Drop(Connection conn)
        {
            tables.Dropped(conn);
            conn.Close();
            Unbind(conn);
            lock (connLock) connections.Remove(conn);
        }

        /// <summary>
        /// Sends a line to a player's lobby connection (the admin pushes), closing it afterwards
        /// when close is true. False when the player has no lobby connection.
        /// </summary>
        public bool Push(string email, string line, bool close)
        {
            Connection conn;
            lock (connLock)
            {
                if (email == null || !lobby.TryGetValue(email, out conn)) return false;
                if (close) lobby.Remove(email);
            }
            bool sent = conn.Send(line);
            if (close) conn.Close();
            return sent;
        }

        /// <summary>Text made safe as one field: no tabs or line ends.</summary>
        public static string Field(string text) =>
            (text ?? "").Replace("\t", " ").Replace("\r", " ").Replace("\n", " ");

        static string At(string[] f, int i) => i < f.Length ? f[i].Trim() : "";
    }
}
