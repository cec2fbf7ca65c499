// Stand-in for Plugin.BLE: a simulated AmbientSensor. It is never connected: it advertises its
// temperature and humidity in an Eddystone UID service data record. The advertised name is the
// sensor's 5-byte address in hex, so "Ambient:0A1B2C3D4E" appears as A1-0A1B2C3D4E.
using System;
using System.Collections.Generic;
using Plugin.BLE.Abstractions;

namespace Plugin.BLE.Simulation
{
    internal class SimulatedAmbientSensor : SimulatedDevice
    {
        // Eddystone UID frame: service 0xFEAA, frame type 0, transmit power; then the namespace.
        private static readonly byte[] Prefix = { 0xAA, 0xFE, 0x00, 0xE5 };
        private static readonly byte[] Namespace = Convert.FromHexString("1000800000805F9B0131");

        private readonly byte[] _address;

        public SimulatedAmbientSensor(string name) : base(name)
        {
            _address = Convert.FromHexString(name);
        }

        /// <summary>
        /// The room the sensor hangs in: degrees Celsius and percent relative humidity.
        /// </summary>
        public double Temperature { get; } = 21.5;

        public double Humidity { get; } = 45;

        /// <summary>
        /// Prefix, namespace, a reserved byte, the address, then humidity and temperature, each the
        /// high byte of the 16-bit value of the humidity and temperature sensor.
        /// </summary>
        public override IList<AdvertisementRecord> AdvertisementRecords
        {
            get
            {
                var data = new byte[22];
                Prefix.CopyTo(data, 0);
                Namespace.CopyTo(data, 4);
                _address.CopyTo(data, 15);
                data[20] = (byte)Math.Round((Humidity + 6) * 65536 / 125 / 256);
                data[21] = (byte)Math.Round((Temperature + 46.85) * 65536 / 175.72 / 256);
                return new List<AdvertisementRecord> { new AdvertisementRecord(AdvertisementRecordType.ServiceData, data) };
            }
        }

        protected override IReadOnlyList<SimulatedService> Services { get; } = new List<SimulatedService>();

        internal override void OnWrite(SimulatedCharacteristic characteristic, byte[] data)
        {
        }
    }
}
