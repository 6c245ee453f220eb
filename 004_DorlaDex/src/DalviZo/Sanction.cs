using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalviZo
{
    /// <summary>
    /// A health-requirement sanction of a horse at a show. Sanctions of one offense block share
    /// its number and dates.
    /// </summary>
    public class Sanction
    {
        [JsonProperty("show")]
        public Show Show { get; set; }
        [JsonProperty("arrival_date")]
        public DateTime? ArrivalDate { get; set; }
        [JsonProperty("leave_date")]
        public DateTime? LeaveDate { get; set; }
        [JsonProperty("sanction_date")]
        public DateTime? SanctionDate { get; set; }
        [JsonProperty("level")]
        public string Level { get; set; }
        /// <summary>
        /// Translation keys.
        /// </summary>
        [JsonProperty("reasons")]
        public List<string> Reasons { get; set; }
        [JsonProperty("offense_block_no")]
        public int? OffenseBlockNo { get; set; }
        [JsonProperty("offense_block_date_start")]
        public DateTime? OffenseBlockDateStart { get; set; }
        [JsonProperty("offense_block_date_end")]
        public DateTime? OffenseBlockDateEnd { get; set; }
    }
}
