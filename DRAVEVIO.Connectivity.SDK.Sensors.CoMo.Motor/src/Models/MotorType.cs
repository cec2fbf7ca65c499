/*
 * Motor kinds with fixed numeric values; no member uses 1.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models
{
    public enum MotorType
    {
        Induction = 0,
        Synchronous = 2
    }
}
