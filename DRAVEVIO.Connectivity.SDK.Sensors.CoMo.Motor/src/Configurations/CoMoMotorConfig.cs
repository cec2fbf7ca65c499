/*
 * Motor configuration that the SDK registers under the motor device type ID, used during discovery
 * to tell motor sensors apart from other CoMo devices.
 */
using System;
using System.Linq;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations
{
    [RegisterDeviceConfig("CoMoMotorDeviceType", typeof(CoMoMotorConfig))]
    internal class CoMoMotorConfig : CoMoConfig
    {
        public override DeviceType DeviceType => CoMoMotorDeviceType.Instance;

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var bleDevice = discoveredDevice as IBleDevice;

            // A device matches only if the base CoMo check passes and the first
            // manufacturer-specific advertisement record holds 1 at index 2. A non-BLE object,
            // missing records or no such record all give null, which fails the is 1 test.
            return base.IsDeviceTypeMatching(discoveredDevice) &&
                   bleDevice?
                       .AdvertisementRecords?
                       .FirstOrDefault(a => a.Type == BleAdvertisementRecordType.ManufacturerSpecificData)?
                       .Data[2] is 1;
        }
    }
}
