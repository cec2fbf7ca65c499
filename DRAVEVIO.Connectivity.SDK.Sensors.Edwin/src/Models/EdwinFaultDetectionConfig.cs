/*
 * Mutable holder for five unsigned 32-bit values: roller and pitch diameters, contact angle,
 * roller count and speed, with no validation.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinFaultDetectionConfig
    {
        public UInt32 RollerDiameter { get; set; }
        public UInt32 PitchDiameter { get; set; }
        public UInt32 ContactAngle { get; set; }
        public UInt32 NoOfRollers { get; set; }
        public UInt32 Speed { get; set; }
    }
}
