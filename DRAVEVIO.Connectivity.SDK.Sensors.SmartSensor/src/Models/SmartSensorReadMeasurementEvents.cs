/*
 * String ids and matching flow event types for the steps of a measurement read; callers see only
 * the public ids, while the FlowEventType fields stay internal and each is built from one of those
 * ids.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     List of SmartSensorReadMeasurement events
    /// </summary>
    public static class SmartSensorReadMeasurementEvents
    {
        /// <summary>
        ///     IDs of SmartSensorReadMeasurement events
        /// </summary>
        public static class IDs
        {
            /// <summary>
            /// Each id string matches its constant name exactly.
            /// </summary>
            public const string Authenticating = "Authenticating";
            public const string ReadingBattery = "ReadingBattery";
            public const string ReadingNameplate = "ReadingNameplate"; 
            public const string SelfTest = "SelfTest";
            public const string WriteSpeedMagRMS = "WriteSpeedMagRMS";
            public const string ReadingCumulative = "ReadingCumulative";
            public const string ReadingTrend = "ReadingTrend";
            /// <summary>
            /// Trend reading uses two events: ReadingTrend, typed int, and ReadingTrendProgress,
            /// typed SmartSensorTrendProgress.
            /// </summary>
            public const string ReadingTrendProgress = "ReadingTrendProgress";
            /// <summary>
            /// The on-demand trend has its own id, distinct from ReadingTrend.
            /// </summary>
            public const string ReadingTrendOnDemand = "ReadingTrendOnDemand";
        }

        #region Flow event types

        /// <summary>
        /// Event types built from an id alone declare no payload type.
        /// </summary>
        internal static readonly FlowEventType AuthenticatingEvent = new FlowEventType(IDs.Authenticating);
        internal static readonly FlowEventType ReadingBatteryEvent = new FlowEventType(IDs.ReadingBattery);
        internal static readonly FlowEventType ReadingNameplateEvent = new FlowEventType(IDs.ReadingNameplate);
        internal static readonly FlowEventType SelfTestEvent = new FlowEventType(IDs.SelfTest);
        /// <summary>
        /// This field has no Event suffix, unlike the others; refer to it by this exact name.
        /// </summary>
        internal static readonly FlowEventType WriteSpeedMagRMS = new FlowEventType(IDs.WriteSpeedMagRMS);
        internal static readonly FlowEventType ReadingCumulativeEvent = new FlowEventType(IDs.ReadingCumulative);
        internal static readonly FlowEventType ReadingTrendStartEvent = new FlowEventType(IDs.ReadingTrend, typeof(int)); //Trigger is the estimated trend count.
        internal static readonly FlowEventType ReadingTrendProgressEvent = new FlowEventType(IDs.ReadingTrendProgress, typeof(SmartSensorTrendProgress));
        internal static readonly FlowEventType ReadingTrendOnDemandEvent = new FlowEventType(IDs.ReadingTrendOnDemand);

        #endregion
    }
}
