/*
 * Describes SmartSensor devices to the core config registry: Bluetooth LE transport, pairing
 * required before communicating, and a matcher for discovered devices. ResolveDeviceModel runs
 * that matcher first and only then builds a Device whose name has been passed through
 * StringUtils.InsertHyphen.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Configurations
{
    [RegisterDeviceConfig("SmartSensorDeviceType", typeof(SmartSensorConfig))]
    internal class SmartSensorConfig : DeviceConfig
    {
        /** SmartSensor connection UUID*/
        private static readonly Guid UUID = new Guid("00005301-0000-0041-4c50-574953450000");

        /// <summary>
        /// A compile-time constant so it can be the default value of the isConnectionRequired
        /// parameter in SmartSensorCommands.New.
        /// </summary>
        public const bool IsConnectionRequired = true;

        public override DeviceType DeviceType
        {
            get { return SmartSensorDeviceType.Instance; }
        }

        public override CommunicationType CommunicationType
        {
            get { return CommunicationType.BluetoothLE; }
        }

        public override bool IsPairingRequiredToCommunicate
        {
            get { return true; }
        }

        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            if (!IsDeviceTypeMatching(discoveredDevice))
            {
                return null;
            }

            IBleDevice device = discoveredDevice as IBleDevice;
            // The cast cannot yield null here, because IsDeviceTypeMatching already required an
            // IBleDevice.
            string name = StringUtils.InsertHyphen(device.Name);
            return Device.Create(device, DeviceType, name);
        }

        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            IBleDevice device = discoveredDevice as IBleDevice;
            var prefix = "S";

            // All three checks must hold: an IBleDevice, the fixed service UUID, and a name
            // beginning with "S"; a null name counts as no match.
            return device != null && device.GetDeviceUUID().Equals(UUID) && (device?.Name?.StartsWith(prefix) ?? false);
        }
    }
}
