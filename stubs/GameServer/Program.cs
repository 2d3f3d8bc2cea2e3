// Stand-in of the game server for this project: the process. Settings from environment variables (see
// Settings.cs); runs until Ctrl+C or SIGTERM (not on stdin EOF, so it can run in the background).
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Server server;
            try
            {
                server = new Server(Settings.FromEnvironment());
                server.Start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: cannot start: " + e.Message);
                return 1;
            }
            Console.WriteLine("GameServer: TCP 127.0.0.1:" + server.TcpPort + ", HTTP 127.0.0.1:" + server.HttpPort);

            using var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; done.Set(); };
            using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; done.Set(); });
            done.Wait();
            server.Stop();
            return 0;
        }
    }
}
