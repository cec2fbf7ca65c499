namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// Sensor Edwin self test value
    /// </summary>
    public class SensorEdwinSelfTestValueModel
    {
        /// <summary>
        /// Index of self-test iteration
        /// </summary>
        public ushort index { get; set; }

        /// <summary>
        /// Time of sensor during the self-test
        /// </summary>
        public uint? timestamp { get; set; }

        /// <summary>
        /// Vibration data gathered by accelerometer
        /// </summary>
        public VibrationReadingModel vibrationReading { get; set; }

        /// <summary>
        /// Temperature data gathered by temperature sensor
        /// </summary>
        public TemperatureReadingModel temperatureReading { get; set; }

        /// <summary>
        /// Number of activations
        /// </summary>
        public uint? numberOfActivations { get; set; }

        /// <summary>
        /// Firmware update information
        /// </summary>
        public FirmwareUpdateModel firmwareUpdate { get; set; }

        /// <summary>
        /// Number of advertising packets broadcasted
        /// </summary>
        public uint? numberOfBroadcastedAdvertisingPackets { get; set; }

        /// <summary>
        /// Number of bytes read
        /// </summary>
        public uint? numberOfReadBytes { get; set; }

        /// <summary>
        /// Number of bytes written
        /// </summary>
        public uint? numberOfWrittenBytes { get; set; }

        /// <summary>
        /// Number of historical values read
        /// </summary>
        public uint? numberOfReadHistorical { get; set; }

        /// <summary>
        /// Number of timeseries values read
        /// </summary>
        public uint? numberOfReadTimeseries { get; set; }

        /// <summary>
        /// Sensor temperature (SI7055 vs BMC150 comparison)
        /// </summary>
        public TemperatureStatusModel temperatureStatus { get; set; }
    }
}
