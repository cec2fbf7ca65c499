/*
 * Workflow methods numbered explicitly 0 to 12 with Undefined at 0; four file and web request
 * operations take 1 to 4, and the eight members whose names begin with Send take 5 to 12.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum WorkflowMethod
    {
        Undefined = 0,
        DeleteFolder = 1,
        MakeWebRequest = 2,
        MeasurementJsonToCSV = 3,
        MoveFiles = 4,
        SendLoadMeasurementNotification = 5,
        SendLoadMeasurementAlert = 6,
        SendLoadMeasurementAlarm = 7,
        SendAssetNormalOperationStatusNotification = 8,
        SendAssetTransferNotification = 9,
        SendAssetCommissionedNotification = 10,
        SendAssetEditedNotification = 11,
        SendAssetDecommissionedNotification = 12
    }
}
