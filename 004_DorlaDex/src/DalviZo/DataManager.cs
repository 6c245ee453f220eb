using System;
using System.IO;
using SQLite;

namespace DalviZo
{
    /// <summary>
    /// Cache of downloaded files in an sqlite database in the app's data folder: one File row per
    /// URL, found by the MD5 hash of the URL.
    /// </summary>
    public class DataManager
    {
        static readonly Lazy<DataManager> instance = new Lazy<DataManager>(() => new DataManager());

        public static DataManager Instance => instance.Value;

        readonly SQLiteConnection database;

        DataManager()
        {
            database = new SQLiteConnection(Path.Combine(Config.LocalFolderPath, "horseapp.db3"));
            database.CreateTable<File>();
        }

        /// <summary>
        /// Null when nothing was saved for this URL.
        /// </summary>
        public byte[] GetFile(string url)
        {
            var urlHash = Utils.CalculateMD5Hash(url);
            lock (database)
                return database.Table<File>().Where(file => file.UrlHash == urlHash).FirstOrDefault()?.Data;
        }

        /// <summary>
        /// Replaces what was saved for this URL.
        /// </summary>
        public void SaveFile(string url, byte[] data)
        {
            var file = new File { Url = url, Data = data };
            var urlHash = file.UrlHash;
            lock (database)
            {
                database.Table<File>().Delete(saved => saved.UrlHash == urlHash);
                database.Insert(file);
            }
        }
    }
}
