/*
 * Pairs a picture's path with its size variant.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    public class AssetPicturePath
    {
        public string Path { get; set; }

        public PictureSize Size { get; set; }
    }
}
