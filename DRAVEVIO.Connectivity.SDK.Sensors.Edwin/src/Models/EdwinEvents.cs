/*
 * Defines the string IDs for the measurement flow's progress stages and wraps each one in a
 * FlowEventType that processors send to their listeners.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public static class EdwinEvents
    {
        /// <summary>
        /// Each event is built once from the matching constant in IDs. The events are internal, but
        /// the ID strings are public for code outside this assembly.
        /// </summary>
        internal static readonly FlowEventType ReadingFirmwareEvent = new FlowEventType(IDs.ReadingFirmware);
        internal static readonly FlowEventType WriteTimeEvent = new FlowEventType(IDs.WriteTime);
        internal static readonly FlowEventType SelfTestEvent = new FlowEventType(IDs.SelfTest);
        internal static readonly FlowEventType FaultDetectionConfigurationEvent = new FlowEventType(IDs.FaultDetectionConfiguration);
        internal static readonly FlowEventType ReadingTrendEvent = new FlowEventType(IDs.ReadingTrend);

        public static class IDs
        {
            public const string ReadingFirmware = "ReadingFirmware";
            public const string WriteTime = "WriteTime";
            public const string SelfTest = "SelfTest";
            public const string FaultDetectionConfiguration = "FaultDetectionConfiguration";
            public const string ReadingTrend = "ReadingTrend";
        }
    }
}
