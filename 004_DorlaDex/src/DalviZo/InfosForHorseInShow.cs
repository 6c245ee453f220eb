using System;
using DalviZo.Enums;
using Newtonsoft.Json;

namespace DalviZo
{
    /// <summary>
    /// Self-certification and arrival examination state of a horse at one show.
    /// </summary>
    public class InfosForHorseInShow
    {
        [JsonProperty("status")]
        private string Status { get; set; }

        /// <summary>
        /// Read from the "status" text; any other text gives Unknown.
        /// </summary>
        [JsonIgnore]
        public HorseSelfCertificationStatus StatusEnum => Status.GetHorseSelfCertificationStatus();

        /// <summary>
        /// Null while the horse has not been examined on arrival.
        /// </summary>
        [JsonProperty("examination_on_arrival_status")]
        public ExaminationOnArrival ExaminationOnArrivalStatus { get; set; }

        public class ExaminationOnArrival
        {
            [JsonProperty("examiner_first_name")]
            public string ExaminerFirstName { get; set; }
            [JsonProperty("examiner_last_name")]
            public string ExaminerLastName { get; set; }
            [JsonProperty("examination_date")]
            public DateTime? ExaminationDate { get; set; }
        }
    }
}
