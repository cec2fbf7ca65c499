/*
 * Mutable record of sensor and bearing identity, timestamps, description and location. Every
 * timestamp, serial number and part number is an unsigned 32-bit value, and no field is validated
 * or converted.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinNameplate
    {
        public UInt32 NameplateModificationTimestamp { get; set; }
        public UInt32 SensorManufacturingTimestamp { get; set; }
        public UInt32 SensorRegistrationTimestamp { get; set; }
        public UInt32 SensorActivationTimestamp { get; set; }
        public UInt32 SensorSerialNumber { get; set; }
        public UInt32 Reserved { get; set; }
        public UInt32 SensorPartNumber { get; set; }
        public UInt32 SensorReplacedSerialNumber { get; set; }
        public String SensorDescription { get; set; }
        public UInt32 BearingManufacturingTimestamp { get; set; }
        public UInt32 BearingSerialNumber { get; set; }
        public UInt32 BearingPartNumber { get; set; }
        public UInt32 BearingNominalSpeed { get; set; }
        /// <summary>
        /// Stored as single-precision floats, which keep only about seven significant digits of
        /// each coordinate.
        /// </summary>
        public Single LocationLongitude { get; set; }
        public Single LocationLatitude { get; set; }
        public String SensorAddress { get; set; }
        public Int16 Index { get; set; }
    }
}
