/*
 * Data shapes for sensor self-test results. SensorSelfTestValueModel gathers interface flags,
 * magnetometer, accelerometer and microphone results, two temperatures and raw microphone samples.
 * SensorEdwinSelfTestValueModel holds counters and reading statistics. Many counters are nullable
 * uint, so an absent value stays distinct from zero.
 */
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels
{
    public class AccelerometerDeflectionModel
    {
        public float AxisX { get; set; }

        public float AxisY { get; set; }

        public float AxisZ { get; set; }
    }

    public class AccelerometerResultModel
    {
        /// <summary>
        /// Holds deflection per axis, once for the positive and once for the negative direction.
        /// </summary>
        public AccelerometerDeflectionModel PositiveDeflection { get; set; }

        public AccelerometerDeflectionModel NegativeDeflection { get; set; }
    }

    public class FirmwareUpdateModel
    {
        public uint? SuccessfulUpdates { get; set; }

        public uint? StartedUpdates { get; set; }
    }

    public class InterfaceErrorModel
    {
        public bool MIC { get; set; }

        public bool SI7055_TEMP { get; set; }

        public bool BMC_TEMP { get; set; }

        public bool ACC { get; set; }

        public bool MAG { get; set; }
    }

    public class MagnetometerResultModel
    {
        /// <summary>
        /// Booleans per axis, unlike the float values held in the accelerometer result.
        /// </summary>
        public bool AxisX { get; set; }

        public bool AxisY { get; set; }

        public bool AxisZ { get; set; }
    }

    public class MicrophoneResultModel
    {
        public float Rms { get; set; }

        public float Mean { get; set; }

        public int Max { get; set; }

        public int Min { get; set; }

        /// <summary>
        /// A list of floats whose length is set by the data received.
        /// </summary>
        public IList<float> Snrs { get; set; }
    }

    public class SensorEdwinSelfTestValueModel
    {
        /// <summary>
        /// Index is the only non-nullable numeric field in this model; every other counter here is
        /// nullable.
        /// </summary>
        public ushort Index { get; set; }

        public uint? Timestamp { get; set; }

        public VibrationReadingModel VibrationReading { get; set; }

        public TemperatureReadingModel TemperatureReading { get; set; }

        public uint? NumberOfActivations { get; set; }

        public FirmwareUpdateModel FirmwareUpdate { get; set; }

        public uint? NumberOfBroadcastedAdvertisingPackets { get; set; }

        public uint? NumberOfReadBytes { get; set; }

        public uint? NumberOfWrittenBytes { get; set; }

        public uint? NumberOfReadHistorical { get; set; }

        public uint? NumberOfReadTimeseries { get; set; }

        public TemperatureStatus TemperatureStatus { get; set; }
    }

    public class SensorSelfTestValueModel
    {
        public InterfaceErrorModel InterfaceError { get; set; }

        public MagnetometerResultModel MagnetometerResult { get; set; }

        public AccelerometerResultModel AccelerometerResult { get; set; }

        public MicrophoneResultModel MicrophoneResult { get; set; }

        /// <summary>
        /// Both temperatures are plain floats, so a missing reading cannot be told apart from 0.
        /// </summary>
        public float SI7055Temperature { get; set; }

        public float BMC150Temperature { get; set; }

        /// <summary>
        /// Raw microphone samples as integers, alongside the summary values in MicrophoneResult.
        /// </summary>
        public IList<int> RawMicrophoneData { get; set; }
    }
}
