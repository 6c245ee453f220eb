/*
 * JSON read models for temperature checks: a per-horse daily row with AM and PM values, a
 * per-horse scanned row with bio-bubble dates and a measurement count, and a summary of counts.
 * Every value type is nullable, so a field the JSON omits or sends as null stays null instead of
 * becoming 0, false or DateTime.MinValue. Some property names differ from their JSON keys; for
 * example, horse_feiid fills HorseRendarioId.
 */
using System;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace DalviZo.RENDARIO
{
    public class TemperatureCheckDaily
    {
        [JsonProperty("horse_name")]
        public string HorseName { get; set; }
        [JsonProperty("horse_feiid")]
        public string HorseRendarioId { get; set; }
        [JsonProperty("horse_uid")]
        public int? HorseUid { get; set; }
        [JsonProperty("examination_date")]
        public DateTime? ExaminationDate { get; set; }
        [JsonProperty("checkout_date")]
        public DateTime? CheckoutDate { get; set; }
        [JsonProperty("temperature_date")]
        public DateTime? TemperatureDate { get; set; }
        /// <summary>
        /// The two half-day readings are separate, so either can be null while the other is set.
        /// </summary>
        [JsonProperty("temperature_am")]
        public double? TemperatureAm { get; set; }
        [JsonProperty("temperature_pm")]
        public double? TemperaturePm { get; set; }
        /// <summary>
        /// The high flags are read from the JSON beside each reading; nothing here works them out
        /// from the values.
        /// </summary>
        [JsonProperty("temperature_am_ishigh")]
        public bool? TemperatureAmIsHigh { get; set; }
        [JsonProperty("temperature_pm_ishigh")]
        public bool? TemperaturePmIsHigh { get; set; }
    }

    public class TemperatureCheckScannedHorse
    {
        [JsonProperty("horse_name")]
        public string HorseName { get; set; }
        [JsonProperty("horse_feiid")]
        public string HorseRendarioId { get; set; }
        [JsonProperty("horse_uid")]
        public int? HorseUid { get; set; }
        [JsonProperty("examination_date")]
        public DateTime? ExaminationDate { get; set; }
        [JsonProperty("checkout_date")]
        public DateTime? CheckoutDate { get; set; }
        [JsonProperty("max_arrival_date_in_bio_bubble")]
        public DateTime? MaxArrivalDateInBioBubble { get; set; }
        [JsonProperty("max_checkout_date_in_bio_bubble")]
        public DateTime? MaxCheckoutDateInBioBubble { get; set; }
        [JsonProperty("measurements_since_arrival")]
        public int? MeasurementsSinceArrival { get; set; }
        /// <summary>
        /// Kept as the raw string from the JSON, not as a Xamarin.Forms Color.
        /// </summary>
        [JsonProperty("measurements_since_arrival_color")]
        public string MeasurementsSinceArrivalColorHex { get; set; }
    }

    public class TemperatureCheckOverview
    {
        [JsonProperty("examined_horses")]
        public int? ExaminedHorses { get; set; }
        [JsonProperty("horses_without_measurement_since_arrival")]
        public int? HorsesWithoutMeasurementSinceArrival { get; set; }
        [JsonProperty("total_checked_out_horses")]
        public int? TotalCheckedOutHorses { get; set; }

        /// <summary>
        /// The fields from Date onward hold per-day counts split into AM and PM, in contrast to the
        /// three totals above.
        /// </summary>
        [JsonProperty("date")]
        public DateTime? Date { get; set; }
        [JsonProperty("am_recorded")]
        public int? AmRecorded { get; set; }
        [JsonProperty("am_missing")]
        public int? AmMissing { get; set; }
        [JsonProperty("am_high")]
        public int? AmHigh { get; set; }
        [JsonProperty("pm_recorded")]
        public int? PmRecorded { get; set; }
        [JsonProperty("pm_missing")]
        public int? PmMissing { get; set; }
        [JsonProperty("pm_high")]
        public int? PmHigh { get; set; }
        [JsonProperty("checked_out")]
        public int? CheckedOut { get; set; }
    }
}
