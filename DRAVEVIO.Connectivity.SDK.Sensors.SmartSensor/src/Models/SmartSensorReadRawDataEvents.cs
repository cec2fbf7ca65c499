/*
 * Ids and flow event types for a raw data read: one for authenticating and one for the read,
 * neither declaring a payload type. These ids use prefixed lower-case strings, so they never equal
 * the measurement read's ids, such as "Authenticating".
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     List of SmartSensorReadRawData events
    /// </summary>
    public static class SmartSensorReadRawDataEvents
    {
        /// <summary>
        ///     ID of SmartSensorReadRawData events
        /// </summary>
        public static class IDs
        {
            public const string Authenticating = "ss_raw_data_authenticating";
            public const string ReadingRawData = "ss_raw_data_read";
        }

        #region Flow event types

        internal static readonly FlowEventType AuthenticatingEvent = new FlowEventType(IDs.Authenticating);
        internal static readonly FlowEventType ReadingRawDataEvent = new FlowEventType(IDs.ReadingRawData);

        #endregion
    }
}
