// Stand-in for Xamarin.Essentials Preferences, SecureStorage and FileSystem: values kept in JSON files in the app's data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>The app's data folder: HORSEAPP_DATA_DIR, else the user's personal folder.</summary>
    static class AppData
    {
        public static string Directory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("HORSEAPP_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                System.IO.Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }

    /// <summary>A string map persisted to one JSON file, read again on every access so that a changed folder is honoured.</summary>
    class JsonStore
    {
        readonly string _fileName;
        readonly object _lock = new object();

        public JsonStore(string fileName) => _fileName = fileName;

        string Path => System.IO.Path.Combine(AppData.Directory, _fileName);

        Dictionary<string, string> Load()
        {
            var path = Path;
            return File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        public string Get(string key)
        {
            lock (_lock)
                return Load().TryGetValue(key, out var value) ? value : null;
        }

        public bool Contains(string key)
        {
            lock (_lock)
                return Load().ContainsKey(key);
        }

        public bool Set(string key, string value)
        {
            lock (_lock)
            {
                var values = Load();
                bool had = values.Remove(key);
                if (value != null)
                    values[key] = value;
                File.WriteAllText(Path, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
                return had;
            }
        }
    }

    public static class Preferences
    {
        /// <summary>
        /// Values are kept in a JSON file in the data folder, not in Android's shared preferences
        /// as in Xamarin.Essentials.
        /// </summary>
        static readonly JsonStore Store = new JsonStore("preferences.json");

        public static bool ContainsKey(string key) => Store.Contains(key);

        public static void Remove(string key) => Store.Set(key, null);

        public static string Get(string key, string defaultValue) => Store.Get(key) ?? defaultValue;

        public static bool Get(string key, bool defaultValue) =>
            bool.TryParse(Store.Get(key), out var value) ? value : defaultValue;

        /// <summary>Setting null removes the key.</summary>
        public static void Set(string key, string value) => Store.Set(key, value);

        public static void Set(string key, bool value) => Store.Set(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values go to a plain JSON file beside the preferences, without the Android keystore
        /// encryption Xamarin.Essentials applies.
        /// </summary>
        static readonly JsonStore Store = new JsonStore("securestorage.json");

        public static Task<string> GetAsync(string key) => Task.FromResult(Store.Get(key));

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            Store.Set(key, value);
            return Task.CompletedTask;
        }

        /// <summary>True when the key was there.</summary>
        public static bool Remove(string key) => Store.Set(key, null);
    }

    public static class FileSystem
    {
        public static string CacheDirectory
        {
            get
            {
                // This is a cache subfolder of the data folder, rather than the platform cache
                // folder Xamarin.Essentials returns.
                var dir = Path.Combine(AppData.Directory, "cache");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
    }
}
