/*
 * Unit systems: Metric 1 and Imperial 2; the default value 0 matches neither.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum MeasurementUnitStandard
    {
        Metric = 1,
        Imperial = 2,
    }
}
