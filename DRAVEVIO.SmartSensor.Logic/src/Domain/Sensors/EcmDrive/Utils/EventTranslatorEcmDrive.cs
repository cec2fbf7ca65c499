/*
 * Turns flow events from the ECM drive into localized progress text; only the records-retrieval
 * progress event yields a string, and every other event yields null.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Utils
{
    class EventTranslatorEcmDrive : EventTranslatorBase
    {
        protected override string GetString(FlowEventType eventType, object payload)
        {
            switch (eventType.Identifier)
            {
                case "RetrieveRecordsProgress":
                    // The payload is cast directly, so this identifier must carry an
                    // EcmDriveRecordsProgress; Current and Total are passed as format arguments 0
                    // and 1.
                    var ecmProgress = (EcmDriveRecordsProgress)payload;
                    return string.Format(_localization.GetString("SmartSensorEvent_ReadingMeasurementValue"), ecmProgress.Current, ecmProgress.Total);
            }
            return null;
        }
    }
}
