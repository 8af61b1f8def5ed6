using System.IO;
using Xamarin.Essentials;

namespace StockCal.Helper
{
    public static class FileHelper
    {
        private const string SavedStrategyFile = "SavedStrategy.json";
        private const string NiftyIndexFile = "NiftyIndexData.json";

        public static string ReadData()
        {
            return ReadFile(SavedStrategyFile);
        }

        public static void SaveData(string data)
        {
            SaveFile(SavedStrategyFile, data);
        }

        public static string ReadNiftyIndexData()
        {
            return ReadFile(NiftyIndexFile);
        }

        internal static string ReadResource(string name)
        {
            using (var reader = new StreamReader(typeof(FileHelper).Assembly.GetManifestResourceStream(name)))
            {
                return reader.ReadToEnd();
            }
        }

        private static string ReadFile(string fileName)
        {
            string path = Path.Combine(FileSystem.AppDataDirectory, fileName);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        private static void SaveFile(string fileName, string data)
        {
            Directory.CreateDirectory(FileSystem.AppDataDirectory);
            File.WriteAllText(Path.Combine(FileSystem.AppDataDirectory, fileName), data);
        }
    }
}
