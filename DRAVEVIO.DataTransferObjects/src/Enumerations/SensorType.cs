/*
 * Sensor types numbered 1 to 8. The numbers do not line up with AssetType: GenericMachine is 8
 * here but 9 there, and EcmDrive is 7 here while ECMDrive is 8 there.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Defines proximity sensor types
    /// </summary>
    public enum SensorType
    {
        SmartSensorMotor = 1,
        SmartSensorPump = 2,
        SmartSensorBearing = 3,
        AmbientSensor = 4,
        CoMoSensorMotor = 5,
        MachSenseR = 6,
        EcmDrive = 7,
        GenericMachine = 8
    }
}
