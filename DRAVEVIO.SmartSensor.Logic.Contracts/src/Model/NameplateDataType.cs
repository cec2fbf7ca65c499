/*
 * Data kinds for nameplate values; Identifier is the default and Undefined comes last.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public enum NameplateDataType
    {
        Identifier,

        Decimal,

        String,

        Epochtime,

        DateTime,

        Undefined
    }
}
