/*
 * Records where a scan happened: coordinates set by the constructor, with country and the region
 * argument stored as City.
 */
namespace DalviZo
{
	public class ScanLocation
	{
		public double? Latitude { get; set; }
		public double? Longitude { get; set; }
		public string Country { get; set; }
		public string City { get; set; }

		public ScanLocation(double latitude, double longitude, string country = null, string region = null)
		{
			Latitude = latitude;
			Longitude = longitude;
			Country = country;
			City = region;
		}
	}
}
