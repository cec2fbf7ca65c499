/*
 * Request states Pending, Completed and Error, with Undefined at 0 as the default.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum RawDataCollectionRequestValue
    {
        Undefined = 0,
        Pending = 1,
        Completed = 2,
        Error = 3
    }
}
