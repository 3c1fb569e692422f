// Stand-in server for the app's web API and game server, written for this project: starts and
// stops both on 127.0.0.1 with the state read from the data file. The host program and the tests
// start it in-process; Program.Main starts it as a program of its own.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace StandInServer
{
    public class ServerHost
    {
        /// <summary>Where the servers report requests and lines (null: silent). Program sets it to standard error.</summary>
        public static Action<string> Log;

        WebApi web;
        GameServer game;

        /// <summary>The shared state; the game part seats and unseats players through it.</summary>
        public ServerState State { get; private set; }
        public int HttpPort => web.Port;
        public int TcpPort => game.Port;
        /// <summary>"http://127.0.0.1:{HttpPort}", the site root: the app posts to BaseUrl + "/api/" + function name.</summary>
        public string BaseUrl => "http://127.0.0.1:" + HttpPort;

        /// <summary>
        /// Loads the data file (null: seed.json next to this assembly) and starts the web API and
        /// the game server. Port 0 picks a free port.
        /// </summary>
        public static ServerHost Start(string dataFile = null, int httpPort = 0, int tcpPort = 0)
        {
            if (dataFile == null)
                dataFile = Path.Combine(Path.GetDirectoryName(typeof(ServerHost).Assembly.Location) ?? AppContext.BaseDirectory, "seed.json");
            var host = new ServerHost { State = ServerState.Load(dataFile) };
            host.game = new GameServer(host.State);
            host.game.Start(tcpPort);
            Tourneys.Start(host.State, host.game, dataFile);
            host.web = new WebApi(host.State, host.game);
            try
            {
                StartWeb(host.web, httpPort);
            }
            catch
            {
                host.game.Stop();
                throw;
            }
            return host;
        }

        /// <summary>HttpListener cannot take port 0, so a free port is found first with a TcpListener (a few tries, in case another program takes it in between).</summary>
        static void StartWeb(WebApi web, int port)
        {
            if (port != 0)
            {
                web.Start(port);
                return;
            }
            for (int attempt = 0; ; attempt++)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int free = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                try
                {
                    web.Start(free);
                    return;
                }
                catch (HttpListenerException) when (attempt < 4)
                {
                }
            }
        }

        public void Stop()
        {
            web?.Stop();
            game?.Stop();
            Tourneys.Stop(State);
        }
    }
}
