// Stand-in for the Xam.Plugin.Geolocator package: the phone's position and its address. This
// machine has no GPS: the position is the environment variable DRAVEVIO_POSITION ("latitude,longitude"
// in invariant notation), and without it there is no geolocation. There is no geocoding service:
// the address of a position holds its coordinates alone.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    public class Address
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string CountryName { get; set; }
        public string PostalCode { get; set; }
        public string AdminArea { get; set; }
        public string Locality { get; set; }
        public string SubAdminArea { get; set; }
        public string SubLocality { get; set; }
        public string Thoroughfare { get; set; }
        public string SubThoroughfare { get; set; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        Task<Position> GetLastKnownLocationAsync();
        Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);
        Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position, string mapKey = null);
    }
}

namespace Plugin.Geolocator
{
    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new Geolocator();

        private class Geolocator : IGeolocator
        {
            /// <summary>
            /// DesiredAccuracy is only stored in this stub and has no effect on the position,
            /// unlike the plugin, which uses it to request a fix of that accuracy.
            /// </summary>
            public double DesiredAccuracy { get; set; }

            public bool IsGeolocationAvailable => Setting != null;

            public bool IsGeolocationEnabled => IsGeolocationAvailable;

            private static string[] Setting => Environment.GetEnvironmentVariable("DRAVEVIO_POSITION")?.Split(',');

            // No fix is cached: every reading is fresh.
            public Task<Position> GetLastKnownLocationAsync() => Task.FromResult<Position>(null);

            /// <summary>
            /// The timeout, token and includeHeading arguments are ignored here, unlike the plugin,
            /// which stops waiting on the timeout or a cancelled token.
            /// </summary>
            public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false) =>
                Task.FromResult(new Position
                {
                    Latitude = double.Parse(Setting[0], CultureInfo.InvariantCulture),
                    Longitude = double.Parse(Setting[1], CultureInfo.InvariantCulture),
                    Timestamp = DateTimeOffset.Now
                });

            public Task<IEnumerable<Address>> GetAddressesForPositionAsync(Position position, string mapKey = null) =>
                Task.FromResult<IEnumerable<Address>>(new[] { new Address { Latitude = position.Latitude, Longitude = position.Longitude } });
        }
    }
}
