/*
 * Reads temperature and humidity from the first service-data record of the current connection's
 * advertisement. It takes one raw byte for each value, scales it to a double and stamps the result
 * with the current UTC time. No data is sent to the device.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Processors
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;

    using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
    using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
    using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;

    using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Listeners;
    using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Models;
    using DRAVEVIO.Connectivity.SDK.Sensors.Ambient.Processors.Base;

    /// <summary>
    /// Processor class for reading the measured data from an AmbientSensor(tm) 
    /// </summary>
    internal class ReadMeasurementsProcessor : AmbientSensorProcessor<AmbientMeasurementsRequest, AmbientMeasurementsResponse, IReadMeasurementsListener>
    {
        /// <summary>
        /// Byte offsets 20 and 21 are the last two bytes of a 22-byte record like the one the
        /// config matches.
        /// </summary>
        private const int HumidityDataPosition = 20;

        private const int TemperatureDataPosition = 21;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        protected override async Task<AmbientMeasurementsResponse> ExecuteAsync(AmbientMeasurementsRequest request)
        {
            // Any null link in this chain, or the lack of a service-data record, ends in the null
            // return below.
            var advertisedData = this.Transporter.DeviceConnection?.Connection?.AdvertisementRecords?.FirstOrDefault(p => p.Type == BleAdvertisementRecordType.ServiceData)?.Data;

            if (advertisedData != null)
            {
                // ElementAt throws when the record has 21 or fewer bytes.
                var humidityData = advertisedData.ElementAt(HumidityDataPosition);
                var temperatureData = advertisedData.ElementAt(TemperatureDataPosition);

                // The value is built synchronously; awaiting Task.FromResult only fits the async
                // signature.
                return await Task.FromResult(new AmbientMeasurementsResponse
                {
                    Temperature = this.CalculateTemperatureCelcius(temperatureData),
                    Humidity = this.CalculateHumidityDec(humidityData),
                    Timestamp = DateTime.UtcNow
                });
            }

            return null;
        }

        private double CalculateTemperatureCelcius(byte temperatureData)
        {
            // Multiplying by 256 and dividing by 65536 treats the byte as the high byte of a
            // 16-bit value with a zero low byte. For example, byte 100 gives 175.72 × 100 / 256 −
            // 46.85 = 21.79.
            return (175.72 * temperatureData * 256.0 / 65536.0) - 46.85;
        }

        private double CalculateHumidityDec(byte humidityData)
        {
            // Uses the same high-byte scaling as the temperature. For example, byte 128 gives 125
            // × 128 / 256 − 6 = 56.5, and byte 0 gives −6.
            return (125.0 * humidityData * 256.0 / 65536.0) - 6;
        }
    }
}
