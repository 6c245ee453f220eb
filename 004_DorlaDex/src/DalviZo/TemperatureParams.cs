/*
 * Holds the temperature bounds and defaults, read once per unit from the server's JSON.
 */
using Newtonsoft.Json;

namespace DalviZo
{
    /// <summary>
    /// Limits of a temperature entry, in both units, from /params/temperature.
    /// </summary>
    public class TemperatureParams
    {
        /// <summary>
        /// The JSON keys spell "celcius" and must stay as they are to bind; the C# names can change
        /// freely.
        /// </summary>
        [JsonProperty("temp_min_celcius")]
        public double TempMinCelcius { get; set; }
        [JsonProperty("temp_max_celcius")]
        public double TempMaxCelcius { get; set; }
        [JsonProperty("temp_default_celcius")]
        public double TempDefaultCelcius { get; set; }
        [JsonProperty("temp_danger_celcius")]
        public double TempDangerCelcius { get; set; }
        /// <summary>
        /// The Fahrenheit values are read as sent, not converted from the Celsius ones here.
        /// </summary>
        [JsonProperty("temp_min_fahrenheit")]
        public double TempMinFahrenheit { get; set; }
        [JsonProperty("temp_max_fahrenheit")]
        public double TempMaxFahrenheit { get; set; }
        [JsonProperty("temp_default_fahrenheit")]
        public double TempDefaultFahrenheit { get; set; }
        [JsonProperty("temp_danger_fahrenheit")]
        public double TempDangerFahrenheit { get; set; }
    }
}
