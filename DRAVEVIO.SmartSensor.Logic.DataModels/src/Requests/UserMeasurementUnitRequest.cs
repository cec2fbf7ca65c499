/*
 * One choice of measurement unit for a unit group, given by its symbol and the standard it belongs
 * to.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class UserMeasurementUnitRequest
    {
        public int MeasurementUnitGroupID { get; set; }

        public string MeasurementUnitSymbol { get; set; }

        public MeasurementUnitStandard MeasurementUnitStandard { get; set; }
    }
}
