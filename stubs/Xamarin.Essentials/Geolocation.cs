// Stand-in for Xamarin.Essentials Geolocation and Location: the device's position is the one the host sets; distances are computed for real.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy { Default, Best }

    public enum DistanceUnits { Kilometers }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public class Location
    {
        const double EarthRadiusKm = 6371.0;

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        /// <summary>Great-circle (haversine) distance to the given point, in kilometres.</summary>
        public double CalculateDistance(double latitude, double longitude, DistanceUnits units)
        {
            double Rad(double deg) => deg * Math.PI / 180.0;
            // The units argument is ignored; kilometres are the only unit in this stub.
            double dLat = Rad(latitude - Latitude), dLng = Rad(longitude - Longitude);
            double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(Rad(Latitude)) * Math.Cos(Rad(latitude)) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
            return 2 * EarthRadiusKm * Math.Asin(Math.Min(1, Math.Sqrt(a)));
        }
    }

    public static class Geolocation
    {
        /// <summary>The device's position, set by the host; null means the location service is off.</summary>
        public static Location DeviceLocation { get; set; }

        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            // The request's accuracy and timeout are ignored here, unlike Xamarin.Essentials,
            // which uses them; the set position comes back as a new copy.
            var current = DeviceLocation ?? throw new FeatureNotEnabledException("Location services are not enabled on device.");
            return Task.FromResult(new Location(current.Latitude, current.Longitude));
        }
    }

    public class FeatureNotEnabledException : InvalidOperationException
    {
        public FeatureNotEnabledException(string message) : base(message) { }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message) : base(message) { }
    }
}
