/*
 * Turns a flow event and its payload into localized status text. Translate first checks that the
 * payload matches the event's declared payload type. It then asks the derived translator's
 * GetString and, when that returns null, falls back to a shared table of texts for common events.
 * The localization service is resolved once through the Xamarin.Forms DependencyService and is
 * shared by all subclasses.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using System;

using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common
{
    public abstract class EventTranslatorBase : IEventTranslator
    {
        /// <summary>
        /// The static initializer runs when the class is first used, so ILocalization must be
        /// registered with DependencyService before then.
        /// </summary>
        protected static ILocalization _localization = DependencyService.Get<ILocalization>();

        public string Translate(FlowEventType eventType, object payload)
        {
            // Because && binds tighter than ||, this throws when a typed event gets no payload or
            // when the payload's runtime type is not exactly the declared one. For example,
            // ReadingHistoricalDataEvent with 7 passes, but with null or 7L it throws. An event
            // whose payload type is null throws for any non-null payload, and subtypes fail too.
            if (payload == null && eventType.PayloadType != null || payload != null && payload.GetType() != eventType.PayloadType)
            {
                throw new Exception("Payload is not matching expected type");
            }

            return
                GetString(eventType, payload) ??
                GetCommonString(eventType, payload);
        }

        /// <summary>
        /// Returning null defers to the common strings, so a derived translator needs to handle
        /// only the events it words differently.
        /// </summary>
        protected abstract string GetString(FlowEventType eventType, object payload);

        private string GetCommonString(FlowEventType eventType, object payload)
        {
            switch (eventType.Identifier)
            {
                case CustomFlowEvents.IDs.Connecting:
                    return _localization.GetString("SmartSensorEvent_Connecting");
                case CustomFlowEvents.IDs.Authenticating:
                    return _localization.GetString("SmartSensorEvent_Booting");
                case CustomFlowEvents.IDs.ReadingFirmware:
                    return _localization.GetString("SmartSensorEvent_ReadingFirmware");
                case CustomFlowEvents.IDs.WriteTime:
                    return _localization.GetString("SmartSensorEvent_WriteTime");
                case CustomFlowEvents.IDs.SetTimeZone:
                    return _localization.GetString("SmartSensorEvent_SetTimezone");
                case CustomFlowEvents.IDs.SetPowerSavingInterval:
                    return _localization.GetString("SmartSensorEvent_SetPowerSavingInterval");
                case CustomFlowEvents.IDs.DamageReport:
                    return _localization.GetString("SmartSensorEvent_TransportShockDetection");
                case CustomFlowEvents.IDs.WriteNameplate:
                    return _localization.GetString("SmartSensorEvent_WriteNameplate");
                case CustomFlowEvents.IDs.ReadingConfig:
                    return _localization.GetString("SmartSensorEvent_ReadingConfig");
                case CustomFlowEvents.IDs.WriteConfig:
                    return _localization.GetString("SmartSensorEvent_WriteConfig");
                case CustomFlowEvents.IDs.WriteCalibratedData:
                    return _localization.GetString("SmartSensorEvent_CalibratedData");
                case CustomFlowEvents.IDs.ReadCalibratedData:
                    return _localization.GetString("SmartSensorEvent_ReadCalibratedData");
                case CustomFlowEvents.IDs.ReadingRawData:
                    return _localization.GetString("SmartSensorEvent_ReadingRawData");
                case CustomFlowEvents.IDs.ReadMeasurementOnDemand:
                    return _localization.GetString("SmartSensorEvent_ReadingTrendOnDemand");
                // End yields null, as unknown identifiers do, so Translate returns null when the
                // derived translator also has no text for it.
                case CustomFlowEvents.IDs.End:
                    return null;
                default:
                    return null;
            }
        }
    }
}
