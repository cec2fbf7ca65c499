/*
 * Sensor type with a numeric ID, a name and a description.
 */
namespace DRAVEVIO.DataTransferObjects.SensorType
{
    public class SensorTypeDTO : BaseDTO
    {
        public int sensorTypeID { get; set; }
        public string sensorTypeName { get; set; }
        public string description { get; set; }
    }
}
