/*
 * One measurement unit: its symbol, its standard and a conversion rate. The rate is a decimal, so
 * base-ten rates stay exact, unlike with double.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementUnitResponseDTO:BaseDTO
    {
        public string measurementUnitSymbol { get; set; }
        public MeasurementUnitStandard measurementUnitStandard { get; set; }
        public decimal measurementUnitConversionRate { get; set; }
    }
}
