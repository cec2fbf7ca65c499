/*
 * Data source kinds with explicit values 1 and 2; the value 0 has no name.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum DataSourceType
    {
        CommonSensor_DS = 1,
        RCM_DS = 2,
    }
}
