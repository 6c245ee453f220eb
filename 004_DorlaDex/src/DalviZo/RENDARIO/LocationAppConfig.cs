/*
 * Location settings read from JSON. MaxDistanceFromShow is nullable, so a missing or null value
 * stays null rather than 0.
 */
using Newtonsoft.Json;

namespace DalviZo.RENDARIO
{
    public class LocationAppConfig
    {
        [JsonProperty("enable_cache")]
        public bool EnableCache;
        [JsonProperty("cache_delay_in_minutes")]
        public int CacheDelayInMinutes;
        [JsonProperty("max_distance_from_show")]
        public int? MaxDistanceFromShow;
    }
}
