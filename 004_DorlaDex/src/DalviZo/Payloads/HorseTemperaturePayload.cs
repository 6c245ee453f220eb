/*
 * Temperature payloads for one horse and date. The patch type carries every field of the post type
 * plus the id of the temperature record it targets.
 */
using System;
using Newtonsoft.Json;

namespace DalviZo.Payloads
{
    public class PatchHorseTemperaturePayload : PostHorseTemperaturePayload
    {
        public int TemperatureUid { get; set; }

        public PatchHorseTemperaturePayload() : base()
        {
        }
    }

    public class PostHorseTemperaturePayload
    {
        public int HorseUid { get; set; }

        [JsonProperty("date")]
        public DateTime Date { get; set; }
        [JsonProperty("temperature_am")]
        public HorseTemperatureHalfDay TemperatureAM { get; set; }
        [JsonProperty("temperature_pm")]
        public HorseTemperatureHalfDay TemperaturePM { get; set; }
    }
}
