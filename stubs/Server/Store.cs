// Stand-in for the backend's database: the seed file held in memory, changed by the requests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace HorseApp.Server
{
    /// <summary>
    /// All state of the server: data.json parsed once, then read and written under Lock. In the seed file
    /// "@d+N" stands for the date N days from today (a fraction is the time of that day) and "@t+N" for the time N days (fractions
    /// allowed) from now, in UTC as every
    /// time the server keeps and sends.
    /// </summary>
    public sealed class Store
    {
        public readonly object Lock = new object();
        public JsonObject Root { get; }
        int _nextId = 100000;

        public Store(string dataFile)
        {
            Root = (JsonObject)Resolve(JsonNode.Parse(File.ReadAllText(dataFile)));
        }

        public JsonArray this[string collection] => (Root[collection] ??= new JsonArray()).AsArray();

        public int NextId() => ++_nextId;

        public JsonObject Find(string collection, string key, int id) =>
            this[collection].OfType<JsonObject>().FirstOrDefault(o => o[key]?.GetValue<int>() == id);

        public JsonObject User(int rendarioId) => Find("users", "rendario_id", rendarioId);

        public JsonObject Horse(int horseUid) => Find("horses", "horse_uid", horseUid);

        public JsonObject Show(int showUid) => Find("shows", "show_uid", showUid);

        public static string Time(DateTime t) => t.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);

        public static DateTime? Date(JsonNode n) =>
            DateTime.TryParse((string)n, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : null;

        static JsonNode Resolve(JsonNode node) => node switch
        {
            JsonObject o => new JsonObject(o.Select(p => KeyValuePair.Create(p.Key, Resolve(p.Value)))),
            JsonArray a => new JsonArray(a.Select(Resolve).ToArray()),
            JsonValue v when v.TryGetValue(out string s) && s.Length > 2 && s[0] == '@' && (s[1] == 'd' || s[1] == 't') =>
                s[1] == 'd' ? Time(DateTime.Today.AddDays(double.Parse(s.Substring(2), CultureInfo.InvariantCulture)))
                    : Time(DateTime.UtcNow.AddDays(double.Parse(s.Substring(2), CultureInfo.InvariantCulture))),
            _ => node?.DeepClone()
        };
    }
}
