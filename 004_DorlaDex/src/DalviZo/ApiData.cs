/*
 * Data shapes that Newtonsoft.Json fills from API responses. One is a half-day temperature reading
 * with its value, optional UTC and local timestamps, offset and timezone name. The other is the
 * user who recorded it, whose name and id also form a short label.
 */
using System;
using Newtonsoft.Json;

namespace DalviZo
{
	public class HorseTemperatureHalfDay
    {
		[JsonProperty ("value")]
		public double Value { get; set; }
		[JsonProperty("time")]
		public DateTime? Time { get; set; }

		[JsonProperty("local_datetime")]
		public DateTime? LocalDateTime { get; set; }
		[JsonProperty("local_offset")]
		public string LocalOffset { get; set; }
		[JsonProperty("local_timezone")]
		public string LocalTimezone { get; set; }

		[JsonProperty("user")]
		public HorseTemperatureUser User { get; set; }
    }

	public class HorseTemperatureUser
    {
		[JsonProperty("person_first_name")]
		public string PersonFirstname { get; set; }
		[JsonProperty("person_family_name")]
		public string PersonFamilyname { get; set; }
		[JsonProperty("person_rendario_id")]
		public int? PersonRendarioId { get; set; }

		public string DisplayName
        {
            get
			{
				// Example: family name X, first name Yan, id 7 gives "(X Y. 7)"; a null first name
				// leaves the initial empty.
				return $"({PersonFamilyname} {PersonFirstname?.Substring(0, 1)}. {PersonRendarioId})";
			}
		}
    }
}
