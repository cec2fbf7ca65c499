/*
 * Describes one measurement unit by its symbol and standard, with a decimal conversion rate.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using Enums;

    public class MeasurementUnitResponse
    {
        public string MeasurementUnitSymbol { get; set; }

        public MeasurementUnitStandard MeasurementUnitStandard { get; set; }

        public decimal MeasurementUnitConversionRate { get; set; }
    }
}
