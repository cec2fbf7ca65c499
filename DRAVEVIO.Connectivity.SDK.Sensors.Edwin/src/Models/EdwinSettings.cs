/*
 * Mutable sensor configuration: four unsigned 32-bit bearing and speed values plus an FFTSettings
 * word, and four 16-bit fields for range, measurement frequency, sample rate and flags, none
 * validated.
 */
using System;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinSettings
    {
        public UInt32 Speed { get; set; }
        public UInt32 NoOfRollers { get; set; }
        public UInt32 RollerDiameter { get; set; }
        public UInt32 CupAngle { get; set; }
        public UInt32 PitchDiameter { get; set; }
        public UInt32 FFTSettings { get; set; }
        public UInt16 Range { get; set; }
        public UInt16 MeasFreq { get; set; }
        public UInt16 SampleRate { get; set; }
        public UInt16 Flags { get; set; }
    }
}
