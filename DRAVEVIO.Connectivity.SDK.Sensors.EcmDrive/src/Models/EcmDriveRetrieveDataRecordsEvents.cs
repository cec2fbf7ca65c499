/*
 * Declares the flow event for record retrieval progress, which carries EcmDriveRecordsProgress.
 * IDs exposes the same event name as a public constant.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    public static class EcmDriveRetrieveDataRecordsEvents
    {

        internal static readonly FlowEventType RetrieveRecordsProgressEvent = new FlowEventType("RetrieveRecordsProgress", typeof(EcmDriveRecordsProgress));

        public static class IDs
        {
            public const string RetrieveRecordsProgress = "RetrieveRecordsProgress";
        }
    }
}
