/*
 * Flow event types raised while measurements are read, each keyed by a public string ID that
 * outside callers can match against. Trend start carries an int payload and trend progress carries
 * a CoMoTrendProgress. The battery, nameplate and trend events are created without a payload type.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models
{
    public static class CoMoReadMeasurementEvents
    {
        internal static readonly FlowEventType ReadingBatteryEvent = new FlowEventType(IDs.ReadingBattery);

        internal static readonly FlowEventType ReadingNameplateEvent = new FlowEventType(IDs.ReadingNameplate);

        internal static readonly FlowEventType ReadingTrendEvent = new FlowEventType(IDs.ReadingTrend);

        internal static readonly FlowEventType ReadingTrendStartEvent =
            new FlowEventType(IDs.ReadingTrendStart, typeof(int));

        internal static readonly FlowEventType ReadingTrendProgressEvent =
            new FlowEventType(IDs.ReadingTrendProgress, typeof(CoMoTrendProgress));

        public static class IDs
        {
            public const string ReadingBattery = "ReadingBattery";

            public const string ReadingNameplate = "ReadingNameplate";

            public const string ReadingTrend = "ReadingTrend";

            public const string ReadingTrendStart = "ReadingTrendStart";
            
            public const string ReadingTrendProgress = "ReadingTrendProgress";
        }
    }
}
