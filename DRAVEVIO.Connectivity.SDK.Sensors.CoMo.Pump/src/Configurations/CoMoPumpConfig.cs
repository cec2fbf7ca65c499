/*
 * Registers the pump configuration under the pump device type id and decides whether a discovered
 * device is a pump. A device matches only when the base CoMo check passes and the advertisement
 * carries the expected pump type byte.
 */
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations
{
    [RegisterDeviceConfig("CoMoPumpDeviceType", typeof(CoMoPumpConfig))]
    internal class CoMoPumpConfig : CoMoConfig
    {
        public override DeviceType DeviceType => CoMoPumpDeviceType.Instance;

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleAdvertisement = discoveredDevice as IBleDevice;
            // The check reads byte index 2 of the first manufacturer-specific advertisement
            // record. When the device is not an IBleDevice, or has no records or no such record,
            // the null-conditional chain yields null and the comparison fails.
            return base.IsDeviceTypeMatching(discoveredDevice) &&
                   (bleAdvertisement?.AdvertisementRecords?.FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData)
                        ?.Data[2]) == PumpType;
        }
    }
}
