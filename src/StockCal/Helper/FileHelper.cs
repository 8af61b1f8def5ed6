/*
 * Reads and writes the app's saved-strategy and index JSON files in the app data folder, and reads
 * resources embedded in this assembly. A save replaces the whole file. Reading a file that does
 * not exist gives an empty string, which callers parse themselves.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Xamarin.Essentials;

namespace StockCal.Helper
{
    public static class FileHelper
    {
        private const string SavedStrategyFile = "SavedStrategy.json";
        private const string NiftyIndexFile = "NiftyIndexData.json";
        /// <summary>
        /// GetHtml takes only 0 to 2; any other index throws IndexOutOfRangeException.
        /// </summary>
        private static readonly string[] HtmlFiles = { "WorldIndices.html", "WorldFutures.html", "WorldCurrencies.html" };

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

        public static void SaveNiftyIndexData(string data)
        {
            SaveFile(NiftyIndexFile, data);
        }

        public static List<HairCutObj> GetHairCutData()
        {
            return JsonConvert.DeserializeObject<List<HairCutObj>>(ReadResource("haircut.json"));
        }

        public static string GetHtml(int index)
        {
            return ReadResource(HtmlFiles[index]);
        }

        /// <summary>
        /// The name must match a manifest resource exactly; an unknown name gives a null stream,
        /// which the StreamReader constructor rejects with an exception.
        /// </summary>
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
            // CreateDirectory does nothing when the folder already exists, so every save can call
            // it first.
            Directory.CreateDirectory(FileSystem.AppDataDirectory);
            File.WriteAllText(Path.Combine(FileSystem.AppDataDirectory, fileName), data);
        }
    }
}
