/*
 * Metric is 1 and Imperial is 2; the default value 0 is neither.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum MeasurementUnitStandard
    {
        Metric = 1,
        Imperial = 2
    }
}
