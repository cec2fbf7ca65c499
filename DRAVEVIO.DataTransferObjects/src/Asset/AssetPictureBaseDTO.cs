/*
 * Abstract base that gives picture requests and responses a required unique ID and a required
 * AssetPictureType.
 */
using System.ComponentModel.DataAnnotations;
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public abstract class AssetPictureBaseDTO : BaseDTO
    {
        [Required]
        public string uniqueID { get; set; }

        [Required]
        public AssetPictureType pictureType { get; set; }
    }
}
