/*
 * Names a measurement unit group and lists its units, each with a symbol, a standard and a
 * conversion rate.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System.Collections.Generic;

    public class MeasurementUnitGroupResponse
    {
        public int MeasurementUnitGroupID { get; set; }

        public string MeasurementUnitGroupName { get; set; }

        public IList<MeasurementUnitResponse> MeasurementUnits { get; set; }
    }
}
