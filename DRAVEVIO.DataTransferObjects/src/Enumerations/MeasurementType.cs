/*
 * Measurement kinds whose values are set explicitly and leave gaps, running from 4 up to 90. A new
 * member needs its number chosen by hand, because its position does not set it.
 * Pump_BearingCondition at 90 is a separate member from BearingCondition at 27.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum MeasurementType
    {
        SkinTemp = 4,
        OverallVibration = 8,
        BearingCondition = 27,
        BladeProblem = 45,
        FlowTurbulence = 46,
        Looseness = 47,
        Misalignment = 48,
        Cavitation = 49,
        Unbalance = 50,
        RMS = 55,
        TemperatureBottom = 61,
        RegreasingAdvice = 65,
        MotorMisalignment = 66,
        OverallAccelerationVelocity = 87,
        PumpTemperature = 89,
        Pump_BearingCondition = 90
    }
}
