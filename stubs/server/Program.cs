// Stand-in for the game's web service (not rebuilt): command line. Usage:
//   dotnet run --project stubs/server -- [--port N] [--api-key KEY]... [--playstore-product-type N] [--latest-version-code N] [--verbose]
// Prints "listening on http://127.0.0.1:PORT/" when ready and runs until killed (Ctrl+C / SIGTERM).
using System;
using System.Threading;

namespace GameServerStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 0;
            var apiKeys = new System.Collections.Generic.List<string>();
            int? playstoreType = null, latestVersionCode = null;
            bool verbose = false;
            for (int i = 0; i < args.Length; i++)
            {
                string a = args[i];
                string next = i + 1 < args.Length ? args[i + 1] : null;
                switch (a)
                {
                    case "--port": port = int.Parse(next); i++; break;
                    case "--api-key": apiKeys.Add(next); i++; break;
                    case "--playstore-product-type": playstoreType = int.Parse(next); i++; break;
                    case "--latest-version-code": latestVersionCode = int.Parse(next); i++; break;
                    case "--verbose": verbose = true; break;
                    case "-h":
                    case "--help":
                        Console.WriteLine("usage: GameServerStandIn [--port N (0 = free port)] [--api-key KEY (<= 58 chars; repeat to accept several)] [--playstore-product-type N] [--latest-version-code N (an update is offered below it)] [--verbose]");
                        return 0;
                    default:
                        Console.Error.WriteLine("unknown argument: " + a);
                        return 2;
                }
            }
            if (apiKeys.Exists(k => k == null || k.Length == 0 || k.Length > 58))
            {
                Console.Error.WriteLine("--api-key: at most 58 characters (1024-bit RSA, PKCS#1 v1.5, UTF-16)");
                return 2;
            }

            var stop = new ManualResetEventSlim(false);
            using (var server = new StandInServer(port))
            {
                if (apiKeys.Count > 0) { server.Data.ApiKeys.Clear(); server.Data.ApiKeys.AddRange(apiKeys); }
                if (playstoreType.HasValue) server.Data.PlaystoreProductType = playstoreType.Value;
                server.Data.LatestVersionCode = latestVersionCode;
                if (verbose) server.Log = line => Console.Error.WriteLine(line);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
                Console.Out.WriteLine("listening on " + server.Url);
                Console.Out.Flush();
                stop.Wait();
            }
            return 0;
        }
    }
}
