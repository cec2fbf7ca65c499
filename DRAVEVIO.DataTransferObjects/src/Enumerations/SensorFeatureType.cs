/*
 * Sensor features with explicit values 0 to 9 and Undefined at 0; raw data collection has separate
 * members for the request (4) and the result (5).
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum SensorFeatureType
    {
        Undefined = 0,
        PowerSavingMode = 1,
        ShockDetection = 2,
        SensorSelfTest = 3,
        RawDataCollectionRequest = 4,
        RawDataCollectionResult = 5,
        SensorMeasurementInterval = 6,
        BatteryPercentage = 7,
        PowerSavingConfiguration = 8,
        BLEConnectionImprove = 9
    }
}
