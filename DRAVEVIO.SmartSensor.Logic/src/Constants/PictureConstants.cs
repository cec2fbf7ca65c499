/*
 * Preset target sizes for each asset picture type, with 1920 as the largest supported width or
 * height.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Constants
{
    public static class PictureConstants
    {
        public const int MaxSupportedWidthHeight = 1920; 
        public static readonly PictureInformations AssetPicture = new PictureInformations { Type = AssetPictureType.AssetImage, Width = 300, Height = 300};
        public static readonly PictureInformations NameplatePicture = new PictureInformations { Type = AssetPictureType.NameplateImage, Width = 600, Height = 300 };
        public static readonly PictureInformations AttachmentPicture = new PictureInformations { Type = AssetPictureType.Attachment, Width = 300, Height = 300 };
    }

    /// <summary>
    /// The setters are internal, so code in this assembly can still change the shared preset
    /// instances above, but code outside it cannot.
    /// </summary>
    public class PictureInformations
    {
        public AssetPictureType Type { get; internal set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }
    }
}
