using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// A bundle class for the parameters of the picture detail page.
    /// </summary>
    internal class PictureDetailParameters
    {
        /// <summary>
        /// Gets or sets the picture model.
        /// </summary>
        public PictureModel PictureModel { get; set; }

        /// <summary>
        /// Gets or sets the requested picture type.
        /// </summary>
        public AssetPictureType RequestedPictureType { get; set; }

        /// <summary>
        /// Gets or sets the asset.
        /// </summary>
        public AssetExtendedResponse Asset { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the image should be set as default.
        /// </summary>
        public bool ShouldBeSetAsDefault { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the image should be deleted.
        /// </summary>
        public bool ShouldBeDeleted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether edit and delete button is enabled or not. 
        /// </summary>
        public bool ButtonsEnabled { get; set; }
    }
}
