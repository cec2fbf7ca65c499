/*
 * Pairs a measurement unit group id with its name.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class MeasurementUnitGroup
    {
        public int MeasurementUnitGroupID { get; set; }

        public string MeasurementUnitGroupName { get; set; }
    }
}
