using System;
using System.ComponentModel.DataAnnotations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// The AssetEditRequestDTO class defines the data transfer object with properties to edit an asset.
    /// </summary>
    public class AssetEditRequestDTO : AssetBaseRequestDTO
    {
        /// <summary>
        /// Nullable so an asset can be edited without being tied to a plant.
        /// </summary>
        public int? plantID { get; set; }

        /// <summary>
        /// Asset last updated date and time
        /// </summary>
        [Required]
        public DateTime updatedOn { get; set; }

        /// <summary>
        /// Plain bool, so an omitted value binds as false.
        /// </summary>
        public bool isFavourite { get; set; }

        public string firmWareVersion { get; set; }
    }
}
