/*
 * Describes a measurement type: numeric ID, code, display name, precision, unit group and sequence
 * number. MeasurementsResponseDTO extends it with readings.
 */
namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementTypeDTO : BaseDTO
    {
        public int measurementTypeID { get; set; }
        public string measurementTypeCode { get; set; }
        public string measurementTypeName { get; set; }
        public int measurementTypePrecision { get; set; }
        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }
        public int measurementTypeSequenceNo { get; set; }
    }
}
