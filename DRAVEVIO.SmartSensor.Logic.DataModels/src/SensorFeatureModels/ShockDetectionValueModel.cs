/*
 * Three float values, one for each axis X, Y and Z.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels
{
    public class ShockDetectionValueModel
    {
        public float AccRmsX { get; set; }

        public float AccRmsY { get; set; }

        public float AccRmsZ { get; set; }
    }
}
