/*
 * Names the keys of sensor properties such as chip ID, MAC and Bluetooth timing; the
 * advertising-interval key is stored as AdvertismentInterval, spelled as written.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Constants.Network
{
    public static class SensorPropertyConstants
    {
        public const string ChipId = "ChipID";
        public const string AuthenticationID = "AuthenticationID";
        public const string BleAlwaysOn = "BLEAlwaysON";
        public const string BleOnTime = "BLEOnTime";
        public const string BleOffTime = "BLEOffTime";
        public const string BleAdvInterval = "AdvertismentInterval";
        public const string MAC = "MAC";
    }
}
