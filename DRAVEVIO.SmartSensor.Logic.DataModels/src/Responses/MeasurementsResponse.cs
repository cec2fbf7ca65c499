/*
 * Groups the measurement points of one measurement type with that type's id, name and precision.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System.Collections.Generic;

    public class MeasurementsResponse
    {
        public int MeasurementTypeID { get; set; }

        public int MeasurementTypePrecision { get; set; }

        public string MeasurementTypeName { get; set; }

        public List<MeasurementValueResponse> Measurements { get; set; }
    }
}
