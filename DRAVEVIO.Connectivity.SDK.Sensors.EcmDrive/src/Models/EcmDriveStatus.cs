/*
 * Lists the operating states reported for an ECM drive.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    public enum EcmDriveStatus
    {
        NotStarted,
        Running,
        TripCondition,
        Standby,
        ReadyToRun
    }
}
