/*
 * Picture kinds, numbered by position from Undefined at 0 to Attachment at 3.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum AssetPictureType
    {
        Undefined,
        AssetImage,
        NameplateImage,
        Attachment,
    }
}
