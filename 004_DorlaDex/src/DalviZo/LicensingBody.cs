/*
 * Licensing body record read from JSON; Uid is nullable, so a missing uid stays null.
 */
using Newtonsoft.Json;

namespace DalviZo 
{
    public class LicensingBody
    {
		[JsonProperty("licensing_body_uid")]
		public int? Uid { get; set; }

		[JsonProperty("licensing_body_name")]
		public string Name { get; set; }

		[JsonProperty("licensing_body_code")]
		public string Code { get; set; }

		[JsonProperty("is_active")]
		public bool IsActive { get; set; }
	}
}
