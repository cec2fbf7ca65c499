/*
 * Progress payload: records collected so far against the expected total.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    public class EcmDriveRecordsProgress
    {
        public int Current { get; internal set; }

        public int Total { get; internal set; }
    }
}
