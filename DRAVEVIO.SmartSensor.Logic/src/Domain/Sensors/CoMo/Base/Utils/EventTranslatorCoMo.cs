/*
 * Turns CoMo flow events into localized status text by matching the event identifier; the trend
 * start and progress events also format their payload into the localized template.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Utils
{
    internal class EventTranslatorCoMo : EventTranslatorBase
    {
        /// <summary>
        /// Identifiers not listed here fall through to null.
        /// </summary>
        protected override string GetString(FlowEventType eventType, object payload)
        {
            switch (eventType.Identifier)
            {
                case "ReadingBattery":
                    return _localization.GetString("SmartSensorEvent_ReadingBattery");

                case "ReadingNameplate":
                    return _localization.GetString("SmartSensorEvent_ReadingNameplate");

                case "ReadingTrend":
                    return string.Format(_localization.GetString("CommonSensorEvent_ReadingMeasurement"));

                case "ReadingTrendStart":
                    // The payload must be a boxed int here; any other type makes the cast throw.
                    return string.Format(_localization.GetString("SmartSensorEvent_ReadingMeasurementStart"), (int)payload);

                case "ReadingTrendProgress":
                    // The payload's Current and Total fill the template's first and second
                    // placeholders, so Current 3 and Total 10 give the text for 3 of 10.
                    var result = (CoMoTrendProgress)payload;
                    return string.Format(_localization.GetString("SmartSensorEvent_ReadingMeasurementValue"), result.Current, result.Total);
            }

            return null;
        }
    }
}
