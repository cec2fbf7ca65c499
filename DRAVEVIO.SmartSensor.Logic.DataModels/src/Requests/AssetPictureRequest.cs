/*
 * Request body carrying a picture's content as a string, with its unique id and picture type.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class AssetPictureRequest
    {
        public string UniqueId { get; set; }

        public string FileContent { get; set; }

        public AssetPictureType PictureType { get; set; }
    }
}
