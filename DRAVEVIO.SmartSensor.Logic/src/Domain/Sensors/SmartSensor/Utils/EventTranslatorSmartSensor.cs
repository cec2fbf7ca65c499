/*
 * Turns flow events reported during a smart sensor session into localized progress text by
 * overriding the base translator's lookup. Each known event identifier maps to a resource key read
 * through the inherited _localization. The trend start and trend progress cases also format their
 * payload into the text, and any other identifier yields null.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils
{
    internal class EventTranslatorSmartSensor : EventTranslatorBase
    {
        protected override string GetString(FlowEventType eventType, object payload)
        {            
            switch (eventType.Identifier)
            {
                case "Authenticating":
                // Both identifiers share the booting text, so either authentication event shows
                // the same message.
                case "ss_raw_data_authenticating":
                    return _localization.GetString("SmartSensorEvent_Booting");
                case "ReadingBattery":
                    return _localization.GetString("SmartSensorEvent_ReadingBattery");
                case "ReadingNameplate":
                    return _localization.GetString("SmartSensorEvent_ReadingNameplate");
                case "SelfTest":
                    return _localization.GetString("SmartSensorEvent_SelfTest");
                case "ReadingCumulative":
                    return _localization.GetString("SmartSensorEvent_ReadingCumulative");
                case "ReadingTrend":
                    // The payload must be a boxed int here; a null or other boxed type makes the
                    // unboxing cast throw.
                    return string.Format(_localization.GetString("SmartSensorEvent_ReadingMeasurementStart"), (int)payload);
                case "ReadingTrendProgress":
                    var smartSensorTrendProgress = (SmartSensorTrendProgress)payload;
                    // Current is shifted by one for display, so a Current of 0 with a Total of 5
                    // is formatted as 1 and 5.
                    return string.Format(_localization.GetString("SmartSensorEvent_ReadingMeasurementValue"), smartSensorTrendProgress.Current + 1,
                        smartSensorTrendProgress.Total);
                case "ss_raw_data_read":
                    return _localization.GetString("SmartSensorEvent_ReadingRawData");
                case "ReadingTrendOnDemand":
                    return _localization.GetString("SmartSensorEvent_ReadingTrendOnDemand");
            }
            return null;

        }
    }
}
