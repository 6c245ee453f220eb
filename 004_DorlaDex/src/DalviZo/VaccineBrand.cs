using Newtonsoft.Json;

namespace DalviZo 
{
    /// <summary>
    /// Vaccine brand read from JSON, with a check for the code that marks another brand and
    /// equality by Uid.
    /// </summary>
    public class VaccineBrand
    {
        private static readonly string OtherBrandCode = "OTH";

        [JsonProperty("vaccine_brand_uid")]
        public int? Uid { get; set; }

        [JsonProperty("vaccine_brand_code")]
        public string Code { get; set; }

        [JsonProperty("vaccine_brand_name")]
        public string Name { get; set; }

        [JsonProperty("is_active")]
        public bool? IsActive { get; set; }

        /// <summary>
        /// True only when Code is exactly "OTH", compared case-sensitively.
        /// </summary>
        public bool IsOtherBrand => OtherBrandCode.Equals(Code);

        public override string ToString()
        {
            return $"{Name} ({Code}) - {Uid}";
        }

        public override bool Equals(object obj)
        {
            // Two brands whose Uid is null count as equal, because a null Nullable equals a null
            // argument.
            return obj != null && Uid.Equals(((VaccineBrand)obj).Uid);
        }
    }
}
