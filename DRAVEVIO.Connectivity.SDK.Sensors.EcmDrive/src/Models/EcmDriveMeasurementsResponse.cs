/*
 * Holds the decoded records returned by a measurements read.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models
{
    public class EcmDriveMeasurementsResponse
    {
        public List<EcmDriveRecord> Records { get; internal set; }
    }
}
