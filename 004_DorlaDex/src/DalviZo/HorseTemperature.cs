using System;
using Newtonsoft.Json;

namespace DalviZo
{
    /// <summary>
    /// The morning and evening temperatures of a horse for one day.
    /// </summary>
    public class HorseTemperature
    {
        [JsonProperty("temperature_statement_uid")]
        public int? TemperatureStatementUid { get; set; }
        [JsonProperty("date")]
        public DateTime? Date { get; set; }
        [JsonProperty("temperature_am")]
        public HorseTemperatureHalfDay TemperatureAM { get; set; }
        [JsonProperty("temperature_pm")]
        public HorseTemperatureHalfDay TemperaturePM { get; set; }
    }
}
