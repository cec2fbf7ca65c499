/*
 * Turns a connectivity Device into bindable state. The constructor derives a range from the signal
 * strength and a sensor type key from the device type, copies the name, clears the pairing flag
 * and keeps the Device itself. Each property reads and writes its value in the
 * ObservableDictionary base under its own name.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Helpers;

namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public class DeviceModel : ObservableDictionary
    {
        /// <summary>
        /// device must not be null, because its members are read before anything is stored.
        /// </summary>
        public DeviceModel(Device device)
        {
            // Range is computed only once, here, so later changes to the Device's SignalStrength
            // are not reflected unless Range is set again.
            Range = SensorUtils.GetSensorRangeFrom(device.SignalStrength);
            Name = device.Name;
            // Every new model starts as not pairing.
            IsPairing = false;
            SensorTypeKey = DeviceTypeUtils.ToSensorTypeKey(device.DeviceType);
            // Range, Name and SensorTypeKey are copies taken at this moment and do not follow
            // later changes to the stored Device.
            Device = device;
        }

        public SensorRange Range
        {
            get
            {
                return Get<SensorRange>(nameof(Range));
            }

            set
            {
                Set(value, nameof(Range));
            }
        }

        public string Name
        {
            get
            {
                return Get<string>(nameof(Name));
            }

            set
            {
                Set(value, nameof(Name));
            }
        }

        public bool IsPairing
        {
            get
            {
                return Get<bool>(nameof(IsPairing));
            }

            set
            {
                Set(value, nameof(IsPairing));
            }
        }

        public SensorTypeKey SensorTypeKey
        {
            get
            {
                return Get<SensorTypeKey>(nameof(SensorTypeKey));
            }

            set
            {
                Set(value, nameof(SensorTypeKey));
            }
        }

        public Device Device
        {
            get
            {
                return Get<Device>(nameof(Device));
            }

            set
            {
                Set(value, nameof(Device));
            }
        }
    }
}
