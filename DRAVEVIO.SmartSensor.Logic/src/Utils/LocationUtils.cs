/*
 * Gets the device position, and a street address for it, through the Geolocator plugin, logging
 * through an ILogger resolved from the Xamarin.Forms DependencyService. The address method builds
 * on the position method and returns null whenever no position is available.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class LocationUtils
    {
        private static ILogger _logger = DependencyService.Get<ILogger>();

        public static async Task<Position> GetCurrentPositionAsync()
        {
            IGeolocator locator = CrossGeolocator.Current;
            // Desired accuracy in metres for the plugin's fixes.
            locator.DesiredAccuracy = 100;
           
            if (!locator.IsGeolocationAvailable)
            {
                return null;
            }

            // Returns null without any lookup when location permission is not granted or location
            // is turned off.
            if (!await PermissionUtils.CheckPermissionAsync(PermissionType.Location) || !locator.IsGeolocationEnabled)
            {
                return null;
            }

            Position position = null;
            try
            {
                position = await locator.GetLastKnownLocationAsync();

                // A cached fix younger than one day is reused; otherwise a new fix is requested
                // with a ten-second timeout. If that request throws, the stale cached position, if
                // any, is still returned.
                if (position == null || position.Timestamp < DateTime.Now.AddDays(-1))
                {
                    position = await locator.GetPositionAsync(TimeSpan.FromSeconds(10), null, true);
                }
            }
            catch (Exception e)
            {
                _logger.Log("Unable to get location: " + e);
            }

            return position;
        }

        public static async Task<Address> GetCurrentPositionAddressAsync()
        {
            IGeolocator locator = CrossGeolocator.Current;

            Position position = await GetCurrentPositionAsync();

            if (position == null)
            {
                _logger.Log("No GPS");
                return null;
            }

            var possibleAddresses = await locator.GetAddressesForPositionAsync(position);
            if (possibleAddresses == null || !possibleAddresses.Any())
            {
                _logger.Log("Unable to find adress");
                return null;
            }

            // Takes the first candidate address the plugin returns.
            return possibleAddresses.First();
        }
    }
}
