/*
 * Turns the identifier of a connection flow event into a localized status text for Edwin sensors
 * by overriding GetString of EventTranslatorBase.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class EventTranslatorEdwin : EventTranslatorBase
    {
        /// <summary>
        /// Returns null for End and for any identifier not listed, so those events produce no text.
        /// </summary>
        protected override string GetString(FlowEventType eventType, object payload)
        {
            switch (eventType.Identifier)
            {
                case "FaultDetectionConfiguration":
                    return _localization.GetString("EdwinEvent_FaultDetection");
                case "ReadingTrend":
                    return string.Format(_localization.GetString("CommonSensorEvent_ReadingMeasurement"));
                case "Connecting":
                    return _localization.GetString("EdwinEvent_Connecting");
                case "WriteTime":
                    return _localization.GetString("EdwinEvent_WriteTime");
                case "ReadingNameplate":
                    return _localization.GetString("EdwinEvent_ReadingNameplate");
                case "WriteNameplate":
                    return _localization.GetString("EdwinEvent_WriteNameplate");
                case "ReadingHardwareRevision":
                    return _localization.GetString("EdwinEvent_ReadingHardwareRevision");
                case "ReadingManufacturerName":
                    return _localization.GetString("EdwinEvent_ReadingManufacturerName");
                case "ReadingHistoricalData":
                    // This is the only event that uses the payload, which must be a boxed int; a
                    // null or non-int payload throws on the unboxing cast. The number fills the
                    // placeholder in the localized format string.
                    return string.Format(_localization.GetString("EdwinEvent_ReadingHistoricalData"), (int)payload);
                case "End":
                    return null;
            }

            return null;
        }
    }
}
