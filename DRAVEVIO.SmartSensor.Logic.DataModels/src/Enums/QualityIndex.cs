/*
 * Validation outcomes with NoValidation at 0 as the default; Valid jumps to 9, leaving 3 to 8
 * unnamed.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum QualityIndex
    {
        NoValidation = 0,
        OutOfRange = 1,
        OutsideBoundaries = 2,
        Valid = 9
    }
}
