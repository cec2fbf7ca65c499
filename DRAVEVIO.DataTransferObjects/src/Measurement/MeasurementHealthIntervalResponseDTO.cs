/*
 * Response form of a health interval. It adds the measurement type's name, code and unit group,
 * and gives the status as an enum plus a color.
 */
namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementHealthIntervalResponseDTO : MeasurementHealthIntervalBaseDTO
    {
        public string measurementTypeName { get; set; }
        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }
        public string measurementTypeCode { get; set; }
        public HealthStatusDTO healthStatus { get; set; }
    }
}
