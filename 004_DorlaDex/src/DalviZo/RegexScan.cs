using Newtonsoft.Json;

namespace DalviZo
{
    /// <summary>
    /// A pattern from a reader's "regex" list: readers remove its matches from the raw read, and
    /// BluetoothHelper keeps the text of its group.
    /// </summary>
    public class RegexScan
    {
        [JsonProperty("pattern")]
        public string Pattern { get; set; }
        [JsonProperty("group")]
        public int Group { get; set; }
    }
}
