using System;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Configurations
{
    /// <summary>
    /// Device configuration for the Pump Sensor device type.
    /// </summary>
    /// <seealso cref="DRAVEVIO.Connectivity.SDK.Core.Config.DeviceConfig" />
    [RegisterDeviceConfig("PumpSensorDeviceType", typeof(PumpSensorConfig))]
    internal class PumpSensorConfig : DeviceConfig
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PumpSensorConfig"/> class.
        /// </summary>
        public PumpSensorConfig()
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// A sensor needs a live connection before commands can run.
        /// </summary>
        public const bool IsConnectionRequired = true;
        /// <summary>
        /// Service UUID from the advertisement; this value is used to recognise the sensor while
        /// scanning.
        /// </summary>
        private static readonly Guid UUID = new Guid("00005301-0000-0041-4c50-574953450000");

        /// <summary>
        /// Gets the type of the device.
        /// </summary>
        /// <value>
        /// The type of the device.
        /// </value>
        public override DeviceType DeviceType => PumpSensorDeviceType.Instance;
        /// <summary>
        /// Gets the type of the communication over which we will connect to the discovered device.
        /// </summary>
        /// <value>
        /// The type of the communication.
        /// </value>
        public override CommunicationType CommunicationType => CommunicationType.BluetoothLE;

        public override bool IsPairingRequiredToCommunicate => true;

        #endregion

        #region Methods

        /// <summary>
        /// Method to resolve a discovered device to a device model if type matches.
        /// </summary>
        /// <param name="discoveredDevice">The device discovered.</param>
        /// <returns>
        /// The Device model for the discovered device.
        /// </returns>
        public override Device ResolveDeviceModel(object discoveredDevice)
        {
            // A non-matching device yields null so that other configurations can try to claim it.
            if(!IsDeviceTypeMatching(discoveredDevice))
            {
                return null;
            }

            // This cast cannot give null here, because the match check already required an
            // IBleDevice.
            var discoveredIBleDevice = discoveredDevice as IBleDevice;
            // The device ID is formed from the advertised name with a hyphen inserted.
            string id = StringUtils.InsertHyphen(discoveredIBleDevice.Name);
            return Core.Model.Device.Create(discoveredIBleDevice, DeviceType, id);
        }

        /// <summary>
        /// Determines whether the device type of the discovered device is supported by this configuration.
        /// </summary>
        /// <param name="discoveredDevice">The device which is discovered.</param>
        /// <returns>
        ///   <c>true</c> if the type of the discovered device is matching this configuration; otherwise, <c>false</c>.
        /// </returns>
        public override bool IsDeviceTypeMatching(object discoveredDevice)
        {
            var device = discoveredDevice as IBleDevice;

            // Both the service UUID and a name starting with "P" must match; a missing name or a
            // device that is not BLE returns false rather than throwing.
            if (device?.GetDeviceUUID().Equals(UUID) == true && device?.Name?.StartsWith("P") == true)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
