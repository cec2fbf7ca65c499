/*
 * Kinds of asset picture; Undefined at 0 is also the default value.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum AssetPictureType
    {
        Undefined = 0,
        AssetImage = 1,
        NameplateImage = 2,
        Attachment = 3
    }
}
