/*
 * Motor kinds with fixed int codes 0 and 2; 1 is unnamed.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    public enum MotorType : int
    {
        Induction = 0,
        Synchronous = 2
    }
}
