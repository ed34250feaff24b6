using System.Globalization;
using System.Text.Json;

namespace SelvoRio.Domain.Helper
{
    public class Coordinate
    {
        public Coordinate(double lat, double lng)
        {
            Lat = lat;
            Long = lng;
        }

        public double Lat { get; }
        public double Long { get; }
    }

    /// <summary>
    ///     Coordinates of an address from the geocoder at ServiceUrl (the search API of Nominatim:
    ///     GET ServiceUrl?q=address&amp;format=json&amp;limit=1 answers [{"lat": "..", "lon": ".."}]), and the
    ///     distance between two coordinates.
    /// </summary>
    public static class GeoLocationHelper
    {
        private static readonly HttpClient Client = new();

        /// <summary>The geocoder's search URL; the host sets it from its settings (Geocoder:Url).</summary>
        public static string ServiceUrl { get; set; }

        public static Coordinate GetCoordinates(string address)
        {
            if (string.IsNullOrEmpty(ServiceUrl))
                throw new InvalidOperationException("No geocoder is configured (Geocoder:Url).");
            var json = Client.GetStringAsync($"{ServiceUrl}?q={Uri.EscapeDataString(address)}&format=json&limit=1").GetAwaiter().GetResult();
            var place = JsonDocument.Parse(json).RootElement.EnumerateArray().First();
            return new Coordinate(double.Parse(place.GetProperty("lat").GetString(), CultureInfo.InvariantCulture),
                double.Parse(place.GetProperty("lon").GetString(), CultureInfo.InvariantCulture));
        }

        /// <summary>Great-circle distance in km (haversine).</summary>
        public static double DistanceFromLatLongInKm(Coordinate from, Coordinate to)
        {
            const double earthRadiusKm = 6371;
            double Radians(double degrees) => degrees * Math.PI / 180;
            var dLat = Radians(to.Lat - from.Lat);
            var dLong = Radians(to.Long - from.Long);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) +
                    Math.Cos(Radians(from.Lat)) * Math.Cos(Radians(to.Lat)) * Math.Sin(dLong / 2) * Math.Sin(dLong / 2);
            return earthRadiusKm * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}
