/*
 * Maps one show from the server's JSON onto a plain object through the Newtonsoft property names;
 * nothing in it computes or checks a value.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviZo
{
    /// <summary>
    /// A show (event venue and dates) as listed by /shows. Counts and flags stay null when the
    /// server leaves them out.
    /// </summary>
    public class Show
    {
        /// <summary>
        /// Identifies the show in requests built from it, for example the show report download that
        /// takes a show uid.
        /// </summary>
        [JsonProperty("show_uid")]
        public int ShowUid { get; set; }
        [JsonProperty("show_code")]
        public string ShowCode { get; set; }
        [JsonProperty("venue_name")]
        public string VenueName { get; set; }
        [JsonProperty("venue_complement")]
        public string VenueComplement { get; set; }
        [JsonProperty("nf_noc_code")]
        public string NfNocCode { get; set; }
        [JsonProperty("country_noc")]
        public string CountryNoc { get; set; }
        [JsonProperty("events")]
        public string Events { get; set; }
        /// <summary>
        /// A single discipline code and a list of codes are read side by side, each from its own
        /// key.
        /// </summary>
        [JsonProperty("discipline_code")]
        public string DisciplineCode { get; set; }
        [JsonProperty("disciplines_codes")]
        public List<string> DisciplinesCodes { get; set; }
        /// <summary>
        /// Both dates are nullable, so code that builds date ranges from a show has to handle
        /// either one being missing.
        /// </summary>
        [JsonProperty("show_date_start")]
        public DateTime? ShowDateStart { get; set; }
        [JsonProperty("show_date_end")]
        public DateTime? ShowDateEnd { get; set; }
        /// <summary>
        /// The counts are nullable ints, so an absent key reads as null and not as zero, which lets
        /// a screen tell "not sent" apart from "none scanned".
        /// </summary>
        [JsonProperty("total_scanned_horses")]
        public int? TotalScannedHorses { get; set; }
        [JsonProperty("total_user_scanned_horses")]
        public int? TotalUserScannedHorses { get; set; }
        [JsonProperty("oc_checkout_user_scanned_horses")]
        public int? OCCheckoutUserScannedHorses { get; set; }
        [JsonProperty("oc_checkout_scanned_horses")]
        public int? OCCheckoutScannedHorses { get; set; }
        [JsonProperty("is_assigned")]
        public bool? IsAssigned { get; set; }
        [JsonProperty("is_oc_on_show")]
        public bool? IsOCOnShow { get; set; }
        [JsonProperty("test_pcr_required")]
        public bool? TestPcrRequired { get; set; }
        [JsonProperty("can_do_temperature_check")]
        public bool? CanDoTemperatureCheck { get; set; }
        /// <summary>
        /// Null when the venue has no known position.
        /// </summary>
        [JsonProperty("venue_geoloc")]
        public Geoloc VenueGeoloc { get; set; }

        /// <summary>
        /// Each coordinate is nullable on its own, so a consumer needs both values before it can
        /// place the venue.
        /// </summary>
        public class Geoloc
        {
            [JsonProperty("latitude")]
            public double? Latitude { get; set; }
            [JsonProperty("longitude")]
            public double? Longitude { get; set; }
        }
    }
}
