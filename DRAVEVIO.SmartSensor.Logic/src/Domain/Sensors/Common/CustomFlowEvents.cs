/*
 * Defines the progress events that sensor jobs report while they run. IDs holds the identifier
 * strings that EventTranslatorBase matches in its switch. The static FlowEventType fields are the
 * event instances handed to commands, each built from an identifier string and an expected payload
 * type. Together, identifier and payload type decide how Translate checks a payload and which
 * localized text it picks.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common
{
    public static class CustomFlowEvents
    {
        /// <summary>
        /// These are constants so that switch statements can match on them. A translation keyed on
        /// one of them applies only when the FlowEventType was created with the same string.
        /// </summary>
        public static class IDs
        {
            public const string Connecting = "Connecting";
            public const string End = "End";
            public const string Authenticating = "Authenticating";
            public const string ReadingFirmware = "ReadingFirmware";
            /// <summary>
            /// ReadingNameplate, ReadingHardwareRevision, ReadingManufacturerName and
            /// ReadingHistoricalData have no case in the common translation, so their text can come
            /// only from a derived translator's GetString.
            /// </summary>
            public const string ReadingNameplate = "ReadingNameplate";
            public const string ReadingConfig = "ReadingConfig";
            public const string WriteTime = "WriteTime";
            public const string SetTimeZone = "SetTimeZone";
            public const string SetPowerSavingInterval = "SetPowerSavingInterval";
            public const string DamageReport = "DamageReport";
            public const string WriteNameplate = "WriteNameplate";
            public const string ReadingHardwareRevision = "ReadingHardwareRevision";
            public const string ReadingManufacturerName = "ReadingManufacturerName";
            public const string ReadingHistoricalData = "ReadingHistoricalData";
            public const string WriteConfig = "WriteConfig";
            public const string WriteCalibratedData = "WriteCalibratedData";
            public const string ReadCalibratedData = "ReadCalibratedData";
            public const string ReadingRawData = "ReadingRawData";
            public const string ReadMeasurementOnDemand = "ReadMeasurementOnDemand";
        }

        /// <summary>
        /// A null payload type marks an event that must be raised without a payload; Translate
        /// throws if one is supplied.
        /// </summary>
        public static FlowEventType ConnectingEvent = new FlowEventType("Connecting", null);
        public static FlowEventType EndEvent = new FlowEventType("End", null);
        public static FlowEventType ReadingFirmwareEvent = new FlowEventType("ReadingFirmware", null);
        public static FlowEventType SetTimeZoneEvent = new FlowEventType("SetTimeZone", null);
        public static FlowEventType SetPowerSavingIntervalEvent = new FlowEventType("SetPowerSavingInterval", null);
        public static FlowEventType DamageReportEvent = new FlowEventType("DamageReport", null);
        public static FlowEventType WriteCalibratedData = new FlowEventType("WriteCalibratedData", null);
        public static FlowEventType ReadCalibratedData = new FlowEventType("ReadCalibratedData", null);
        public static FlowEventType ReadMeasurementOnDemand = new FlowEventType("ReadMeasurementOnDemand", null);
        public static FlowEventType ReadingHardwareRevisionEvent = new FlowEventType("ReadingFirmware", null);
        public static FlowEventType ReadingManufacturerNameEvent = new FlowEventType("ReadingManufacturerName", null);
        /// <summary>
        /// The only event here with a payload type. Translate accepts only a boxed int, so null, a
        /// long or any other value throws.
        /// </summary>
        public static FlowEventType ReadingHistoricalDataEvent = new FlowEventType("ReadingHistoricalData", typeof(int));
        /// <summary>
        /// The common translation shows the booting text for this identifier.
        /// </summary>
        public static FlowEventType AuthenticatingEvent = new FlowEventType("Authenticating", null);
        public static FlowEventType ReadingNamplateEvent = new FlowEventType("ReadingNameplate", null);
        public static FlowEventType ReadingConfig = new FlowEventType("ReadingConfig", null);
        public static FlowEventType WriteTimeEvent = new FlowEventType("WriteTime", null);
        public static FlowEventType WriteNameplateEvent = new FlowEventType("WriteNameplate", null);
        public static FlowEventType WriteConfig = new FlowEventType("WriteConfig", null);
        public static FlowEventType ReadingRawDataEvent = new FlowEventType("ReadingRawData", null);
    }
}
