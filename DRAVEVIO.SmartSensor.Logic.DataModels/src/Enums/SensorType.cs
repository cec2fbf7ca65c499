/*
 * Sensor kinds with Unknown at 0 as the default; 6 is skipped between CoMoSensor and EcmDrive.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum SensorType
    {
        Unknown = 0,
        SmartSensor = 1,
        Pump = 2,
        Edwin = 3,
        Ambient = 4,
        CoMoSensor = 5,
        EcmDrive = 7
    }
}
