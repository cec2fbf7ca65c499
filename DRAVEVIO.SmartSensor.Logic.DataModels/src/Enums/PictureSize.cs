/*
 * Picture sizes numbered 1 to 3; the default value 0 names none of them.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum PictureSize
    {
        FullSize = 1,
        ReducedSize = 2,
        Thumbnail = 3
    }
}
