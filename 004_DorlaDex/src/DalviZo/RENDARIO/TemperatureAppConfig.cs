/*
 * Holds three day counts read from JSON for temperature display and submission. As plain ints,
 * each one is left at 0 when the JSON omits it.
 */
using Newtonsoft.Json;

namespace DalviZo.RENDARIO
{
    public class TemperatureAppConfig
    {
        [JsonProperty("nb_days_to_display")]
        public int NbDaysToDisplay;
        [JsonProperty("nb_days_allow_submit")]
        public int NbDaysAllowSubmit;
        [JsonProperty("nb_days_horse_backdating_allow_submit")]
        public int NbDaysHorseBackdatingAllowSubmit;
    }
}
