using System.IO;
using Xamarin.Essentials;

namespace StockCal.Helper
{
    public static class FileHelper
    {
        private const string NiftyIndexFile = "NiftyIndexData.json";

        public static string ReadNiftyIndexData()
        {
            return ReadFile(NiftyIndexFile);
        }

        private static string ReadFile(string fileName)
        {
            string path = Path.Combine(FileSystem.AppDataDirectory, fileName);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }
    }
}
