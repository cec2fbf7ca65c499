/*
 * Three float readings, accRmsX, accRmsY and accRmsZ, one per axis.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class ShockDetectionValueModel
    {
        public float accRmsX { get; set; }
        public float accRmsY { get; set; }
        public float accRmsZ { get; set; }
    }
}
