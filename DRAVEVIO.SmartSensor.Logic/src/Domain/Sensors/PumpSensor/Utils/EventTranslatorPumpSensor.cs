/*
 * Turns pump-sensor flow events into localized progress text. The event identifier selects a
 * message key. Two measurement events also format their payload into the message. Identifiers not
 * listed here give null instead of a message.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils
{
    internal class EventTranslatorPumpSensor: EventTranslatorBase
    {
        protected override string GetString(FlowEventType eventType, object payload)
        {
            switch (eventType.Identifier)
            {
                // The plain and raw-data authenticating identifiers both show the same booting
                // message.
                case "Authenticating":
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
                    // The payload must be a boxed int here; a payload of any other type makes the
                    // cast throw.
                    return string.Format(_localization.GetString("SmartSensorEvent_ReadingMeasurementStart"), 
                        (int)payload);

                case "ReadingTrendProgress":
                    // The payload must be a PumpSensorTrendProgress. Current is shown one-based:
                    // Current 0 with Total 5 formats as 1 and 5.
                    var progress = (PumpSensorTrendProgress)payload;

                    return string.Format(_localization.GetString("SmartSensorEvent_ReadingMeasurementValue"),
                        progress.Current + 1,
                        progress.Total);

                case "ss_raw_data_read":
                    return _localization.GetString("SmartSensorEvent_ReadingRawData");

                case "ReadingTrendOnDemand":
                    return _localization.GetString("SmartSensorEvent_ReadingTrendOnDemand");

                // Unlisted identifiers return null rather than a localized string.
                default:
                    return null;
            }
        }
    }
}
