// Stand-in for the game's web rank server: dotnet run --project stubs/GameServer -- PORT [DEVICE=NICKNAME ...]
using System;
using System.Linq;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: GameServer PORT [DEVICE=NICKNAME ...]");
                return 2;
            }
            RankServer server = new RankServer(port, args.Skip(1).Select(a => a.Split('=', 2)).ToDictionary(a => a[0], a => a[1]));
            server.Start();
            Console.WriteLine("game server on 127.0.0.1:" + port);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
