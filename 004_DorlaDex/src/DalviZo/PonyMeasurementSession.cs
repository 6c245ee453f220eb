using Newtonsoft.Json;

namespace DalviZo
{
    /// <summary>
    /// A pony measurement session and the height limits it sets, in centimetres.
    /// </summary>
    public class PonyMeasurementSession
    {
        [JsonProperty("max_height_shoed")]
        public double MaxHeightShoed { get; set; }
        [JsonProperty("max_height_not_shoed")]
        public double MaxHeightNotShoed { get; set; }
    }
}
