/*
 * Holds an error's message key and a localised fallback message read from JSON.
 */
using Newtonsoft.Json;

namespace DalviZo.Payloads
{
    public class ErrorMessagePayload
    {
        [JsonProperty("message")]
        public string MessageKey;
        [JsonProperty("localised_fallback_message")]
        public string LocalisedFallbackMessage;
    }
}
