// Stand-in server for the app's web API and game server, written for this project: the program.
// Ports come from the arguments (--http N --tcp N, and --data FILE for another data file) or the
// environment (TELVIVIA_HTTP_PORT, TELVIVIA_TCP_PORT); 0 or none picks free ports. It prints
// "BaseURL=<url>" and "Server=127.0.0.1:<port>" and runs until standard input closes or Ctrl+C.
using System;
using System.Threading;

namespace StandInServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int httpPort = Port(Environment.GetEnvironmentVariable("TELVIVIA_HTTP_PORT"));
            int tcpPort = Port(Environment.GetEnvironmentVariable("TELVIVIA_TCP_PORT"));
            string dataFile = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--http": httpPort = Port(args[i + 1]); break;
                    case "--tcp": tcpPort = Port(args[i + 1]); break;
                    case "--data": dataFile = args[i + 1]; break;
                    default:
                        Console.Error.WriteLine("usage: Server [--http PORT] [--tcp PORT] [--data FILE]");
                        return 2;
                }
            }

            ServerHost.Log = line => Console.Error.WriteLine(line);
            ServerHost host = ServerHost.Start(dataFile, httpPort, tcpPort);
            Console.WriteLine("BaseURL=" + host.BaseUrl);
            Console.WriteLine("Server=127.0.0.1:" + host.TcpPort);
            Console.Out.Flush();

            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; done.Set(); };
            new Thread(() =>
            {
                try { while (Console.In.ReadLine() != null) { } } catch (Exception) { }
                done.Set();
            }) { IsBackground = true }.Start();
            done.Wait();
            host.Stop();
            return 0;
        }

        static int Port(string text) => int.TryParse(text, out int p) && p >= 0 && p <= 65535 ? p : 0;
    }
}
