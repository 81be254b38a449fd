// Stand-in for the game's servers: the account server, the game server and the web backend, all on 127.0.0.1.
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Stubs;

public static class Program
{
    public static int Main(string[] args)
    {
        int[] ports = { 2000, 2001, 8080 };
        string[] names = { "--account-port", "--game-port", "--web-port" };
        for (int i = 0; i < args.Length; i += 2)
        {
            int which = Array.IndexOf(names, args[i]);
            if (which < 0 || i + 1 == args.Length || !ushort.TryParse(args[i + 1], out ushort port))
            {
                Console.Error.WriteLine("usage: Server [--account-port N] [--game-port N] [--web-port N]");
                return 2;
            }
            ports[which] = port;
        }

        using StubServer server = StubServer.Start(ports[0], ports[1], ports[2]);
        server.Log = Console.WriteLine;
        Console.WriteLine($"account server listening on 127.0.0.1:{server.AccountPort}");
        Console.WriteLine($"game server listening on 127.0.0.1:{server.GamePort}");
        Console.WriteLine($"web backend listening on http://127.0.0.1:{server.WebPort}/");

        // Runs until Ctrl+C or SIGTERM; a closed stdin does not stop it.
        var stop = new ManualResetEventSlim();
        using var onInt = PosixSignalRegistration.Create(PosixSignal.SIGINT, c => { c.Cancel = true; stop.Set(); });
        using var onTerm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); });
        stop.Wait();
        return 0;
    }
}
