// Entry point of the stand-in for StockCal's market-data web service: serves data/*.json on
// localhost until the process is killed.
using System;
using System.Threading;

namespace StockCal.Server
{
    static class Program
    {
        static void Main(string[] args)
        {
            string text = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("STOCKCAL_SERVER_PORT");
            int port = int.TryParse(text, out int p) ? p : 5080;
            MarketDataServer server = MarketDataServer.Start(port);
            Console.WriteLine("StockCal market-data server on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
