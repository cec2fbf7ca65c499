using System;
using System.Collections.Generic;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models
{
    /// <summary>
    /// PumpSensor Cumulative model
    /// </summary>
    public class PumpSensorCumulative
    {
        /// <summary>
        /// Values are set only by the SDK when a read is decoded; callers can read them but not set
        /// them.
        /// </summary>
        public uint TotalOperatingTime { get; internal set; }
        public ushort NumberOfStarts { get; internal set; }
        public ushort Crc { get; internal set; }
    }

    /// <summary>
    /// Model used to store Pump Sensor nameplate
    /// </summary>
    public class PumpSensorNameplate
    {
        public PumpType Type { get; set; }
        public string Model { get; set; }
        public SpeedControlType MotorType { get; set; }
        public float Voltage { get; set; }
        public float Speed { get; set; }
        public float Frequency { get; set; }
        public float Current { get; set; }
        public float Power { get; set; }
        public byte NumberOfBlades { get; set; }
        public float RatedFlow { get; set; }
        public float MaximumPressure { get; set; }
        public float MaximumFluidTempreture { get; set; }
        public float HeadPressure { get; set; }
        /// <summary>
        /// Crc and FirmwareVersion describe the nameplate as it was read; FirmwareVersion can only
        /// be set inside the SDK.
        /// </summary>
        public ushort Crc { get; set; }
        public string FirmwareVersion { get; internal set; }

        /// <summary>
        /// Internal flag, never exposed to callers.
        /// </summary>
        internal bool NoNameplateSet { get; set; }
    }

    /// <summary>
    /// Model used to read measurements from a Pump Sensor
    /// </summary>
    public class PumpSensorMeasurementsRequest
    {
        /// <summary>
        /// A Unix timestamp in milliseconds used to set the sensor time to identify and timestamp trend log records.
        /// </summary>
        public long CurrentUnixTimeMillis { get; set; }
        /// <summary>
        /// A Unix timestamp in seconds used to get the trends since the last time stamp.
        /// </summary>
        public int LastMeasurementUnixTimeSeconds { get; set; }
        /// <summary>
        /// Whether to initiate a new self-test before getting the latest measurements.
        /// </summary>
        public bool IsNewSelfTest { get; set; }
        /// <summary>
        /// A value indicating if the command needs to trigger a self test
        /// </summary>
        public bool IsSelfTestRequired { get; set; }
        /// <summary>
        /// A value to determine if on demand command will be triggered
        /// </summary>
        public bool MeasurementOnDemand { get; set; }
        /// <summary>
        /// The nameplate to restore to the sensor, if null the nameplate will not be restored.
        /// </summary>
        public PumpSensorNameplate NameplateToBeRestored { get; set; }
    }

    /// <summary>
    /// Pump Sensor read measurement response
    /// </summary>
    public class PumpSensorMeasurementsResponse
    {
        /// <summary>
        /// Current firmware version
        /// </summary>
        public string FirmwareVersion { get; internal set; }
        /// <summary>
        /// Current battery voltage
        /// </summary>
        public float BatteryVoltage { get; internal set; }
        /// <summary>
        /// Nameplate of the sensor
        /// </summary>
        public PumpSensorNameplate Nameplate { get; internal set; }
        /// <summary>
        /// Cumulative of the sensor
        /// </summary>
        public PumpSensorCumulative Cumulative { get; internal set; }
        /// <summary>
        /// List of trends read from the sensor
        /// </summary>
        public IEnumerable<PumpSensorTrend> Trends { get; internal set; }
    }

    /// <summary>
    /// Pump Sensor Nameplate read model
    /// </summary>
    public class PumpSensorNameplateReadRequest
    {
        /// <summary>
        /// Firmware version of the sensor [optional].  If no firmware version is set the implementation will automatically resolve it.
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }
    /// <summary>
    /// Pump Sensor Nameplate write model
    /// </summary>
    public class PumpSensorNameplateWriteRequest : PumpSensorNameplateReadRequest
    {
        /// <summary>
        /// Desired nameplate of the sensor
        /// </summary>
        public PumpSensorNameplate NameplateModel { get; set; }
    }

    /// <summary>
    /// Pump Sensor Flow Events
    /// </summary>
    public static class PumpSensorReadMeasurementEvents
    {
        /// <summary>
        /// Authenticating Flow event 
        /// </summary>
        internal static readonly FlowEventType AuthenticatingEvent = new FlowEventType(IDs.Authenticating);
        /// <summary>
        /// ReadingBattery Flow event
        /// </summary>
        internal static readonly FlowEventType ReadingBatteryEvent = new FlowEventType(IDs.ReadingBattery);
        /// <summary>
        /// ReadingNameplate Flow event
        /// </summary>
        internal static readonly FlowEventType ReadingNameplateEvent = new FlowEventType(IDs.ReadingNameplate);
        /// <summary>
        /// SelfTest Flow event
        /// </summary>
        internal static readonly FlowEventType SelfTestEvent = new FlowEventType(IDs.SelfTest);
        /// <summary>
        /// ReadingCumulative Flow event
        /// </summary>
        internal static readonly FlowEventType ReadingCumulativeEvent = new FlowEventType(IDs.ReadingCumulative);
        /// <summary>
        /// ReadingTrend Flow event.  Returns total number of trends to be read
        /// </summary>
        internal static readonly FlowEventType ReadingTrendStartEvent = new FlowEventType(IDs.ReadingTrend, typeof(int));
        /// <summary>
        /// ReadingTrendProgress Flow event.  Returns the current trend being read and the total trends to be read
        /// </summary>
        internal static readonly FlowEventType ReadingTrendProgressEvent = new FlowEventType(IDs.ReadingTrendProgress, typeof(PumpSensorTrendProgress));
        /// <summary>
        /// ReadingTrendOnDemand Flow event.
        /// </summary>
        internal static readonly FlowEventType ReadingTrendOnDemandEvent = new FlowEventType(IDs.ReadingTrendOnDemand);

        /// <summary>
        /// These strings are the event identifiers handed to FlowEventType, so renaming one changes
        /// the ID that listeners receive.
        /// </summary>
        public static class IDs
        {
            public const string Authenticating = "Authenticating";
            public const string ReadingBattery = "ReadingBattery";
            public const string ReadingNameplate = "ReadingNameplate";
            public const string SelfTest = "SelfTest";
            public const string ReadingCumulative = "ReadingCumulative";
            public const string ReadingTrend = "ReadingTrend";
            public const string ReadingTrendProgress = "ReadingTrendProgress";
            public const string ReadingTrendOnDemand = "ReadingTrendOnDemand";
        }
    }

    /// <summary>
    /// Pump Sensor Trend
    /// </summary>
    public class PumpSensorTrend
    {
        /// <summary>
        /// An unsigned 32-bit value, unlike the millisecond timestamp in the measurement request.
        /// </summary>
        public uint DateTime { get; set; }

        public float AccRmsVelX { get; set; }

        public float AccRmsVelY { get; set; }

        public float AccRmsVelZ { get; set; }

        public float SkinTemperature { get; set; }

        public float PumpRunningSpeed { get; set; }

        public float MotorRunningSpeed { get; set; }

        public byte BearingX { get; set; }

        public byte BearingY { get; set; }

        public byte BearingZ { get; set; }

        public float BladeProb { get; set; }
        public float FlowTurbulence { get; set; }
        public float Looseness { get; set; }
        public float Misalignment { get; set; }
        public float Cavitation { get; set; }
        public float Unbalance { get; set; }
        public float Clogging { get; set; }

        public float PumpOnTime { get; set; }

        public byte PumpStatus { get; set; }

        public ushort CrcField { get; set; }
        public int[] TimeIndexData { get; set; }
    }

    /// <summary>
    /// As with the nameplate read request, FirmwareVersion is internal, so external callers always
    /// get the version resolved from the sensor.
    /// </summary>
    public class PumpSensorTrendOnDemandRequest
    {
        /// <summary>
        /// Firmware version of the sensor [optional].  If no firmware version is set the implementation will automatically resolve it.
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }

    public class PumpSensorTrendRequest
    {
        public int Timestamp { get; set; }
        /// <summary>
        /// Firmware version of the sensor [optional].  If no firmware version is set the implementation will automatically resolve it.
        /// </summary>
        internal string FirmwareVersion { get; set; }
    }

    /// <summary>
    /// Trend progress used in <see cref="IReadMeasurementListener"/> and <see cref="IReadTrendProgressListener"/>
    /// </summary>
    public class PumpSensorTrendProgress
    {
        /// <summary>
        /// Current trend index
        /// </summary>
        public int Current { get; internal set; }
        /// <summary>
        /// Total number of trends to be read
        /// </summary>
        public int Total { get; internal set; }
        /// <summary>
        /// Trend object for the current index
        /// </summary>
        public PumpSensorTrend Trend { get; internal set; }
    }
}
