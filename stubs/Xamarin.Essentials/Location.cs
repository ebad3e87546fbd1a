// Stands in for Xamarin.Essentials' location services: the device's position comes from the
// SAPP_LOCATION setting, distances are computed, and what would open the map app or a geocoder
// is reported on the host's output.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum DistanceUnits
    {
        Kilometers,
        Miles
    }

    /// <summary>
    /// Unlike Xamarin.Essentials' Location, which also carries a timestamp, altitude, accuracy and
    /// more, this stub holds only latitude and longitude, so its text form names only those two.
    /// </summary>
    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        // Great-circle distance (haversine) on a sphere of the earth's mean radius.
        public static double CalculateDistance(Location locationStart, Location locationEnd, DistanceUnits units)
        {
            const double earthRadiusKm = 6371.0;
            double Rad(double degrees) => degrees * Math.PI / 180.0;
            var dLat = Rad(locationEnd.Latitude - locationStart.Latitude);
            var dLon = Rad(locationEnd.Longitude - locationStart.Longitude);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2)
                + Math.Cos(Rad(locationStart.Latitude)) * Math.Cos(Rad(locationEnd.Latitude)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            var km = earthRadiusKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
            return units == DistanceUnits.Miles ? km / 1.609344 : km;
        }

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "Latitude: {0}, Longitude: {1}", Latitude, Longitude);
    }

    public static class Geolocation
    {
        // SAPP_LOCATION is "latitude,longitude"; unset, the device stands in Ho Chi Minh City.
        public static Task<Location> GetLastKnownLocationAsync()
        {
            var setting = Environment.GetEnvironmentVariable("SAPP_LOCATION");
            if (string.IsNullOrWhiteSpace(setting))
                setting = "10.7769,106.7009";
            var parts = setting.Split(',');
            if (parts.Length != 2
                || !double.TryParse(parts[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var latitude)
                || !double.TryParse(parts[1].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var longitude))
                throw new FeatureNotEnabledException($"SAPP_LOCATION is not \"latitude,longitude\": {setting}");
            return Task.FromResult(new Location(latitude, longitude));
        }
    }

    public class Placemark
    {
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
        public string FeatureName { get; set; }
        public string PostalCode { get; set; }
        public string SubLocality { get; set; }
        public string Thoroughfare { get; set; }
        public string SubThoroughfare { get; set; }
        public string Locality { get; set; }
        public string AdminArea { get; set; }
        public string SubAdminArea { get; set; }
    }

    public static class Geocoding
    {
        // The headless phone has no geocoding service: the request is reported and finds nothing.
        public static Task<IEnumerable<Location>> GetLocationsAsync(string address)
        {
            Console.WriteLine($"[Geocoding] locations of \"{address}\": none (no geocoder on this device)");
            return Task.FromResult(Enumerable.Empty<Location>());
        }

        public static Task<IEnumerable<Placemark>> GetPlacemarksAsync(Location location)
        {
            if (location == null)
                throw new ArgumentNullException(nameof(location));
            Console.WriteLine($"[Geocoding] placemarks of {location}: none (no geocoder on this device)");
            return Task.FromResult(Enumerable.Empty<Placemark>());
        }
    }

    /// <summary>
    /// Xamarin.Essentials' NavigationMode also has Default, Bicycling, Transit and Walking; this
    /// stub has only None and Driving.
    /// </summary>
    public enum NavigationMode
    {
        None,
        Driving
    }

    public class MapLaunchOptions
    {
        public string Name { get; set; }

        public NavigationMode NavigationMode { get; set; }
    }

    public static class Map
    {
        public static Task OpenAsync(Location location, MapLaunchOptions options)
        {
            if (location == null)
                throw new ArgumentNullException(nameof(location));
            if (options == null)
                throw new ArgumentNullException(nameof(options));
            Console.WriteLine($"[Map] open {location}, name \"{options.Name}\", navigation {options.NavigationMode}");
            return Task.CompletedTask;
        }
    }
}
