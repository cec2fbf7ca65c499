/*
 * Picture sizes from FullSize at 1 to Thumbnail at 3; the picture gets smaller as the value rises.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum PictureSize
    {
        FullSize = 1,
        ReducedSize = 2,
        Thumbnail = 3
    }
}
