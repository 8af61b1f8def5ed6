// Stand-in for Xamarin.Essentials: the device APIs StockCal calls. What only the phone knows (its network
// state, its data folder) is set by the host (the device, or a test).
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; set; } = NetworkAccess.Internet;
    }

    public static class FileSystem
    {
        public static string AppDataDirectory { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "StockCal");
    }
}
