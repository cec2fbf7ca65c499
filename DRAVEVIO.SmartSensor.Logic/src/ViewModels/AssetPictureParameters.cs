using DRAVEVIO.SmartSensor.Logic.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Settings passed between screens for taking equipment photos; one instance is shared, so the
    /// receiving screen can write results back into it.
    /// </summary>
    public class AssetPictureParameters
    {
        public AssetExtendedResponse Asset { get; set; }

        public AssetTypeId AssetTypeId { get; set; }

        /// <summary>
        /// if set, the upper control to be updated with some of the image sets.
        /// </summary>
        public IAssetImageSet AssetImageSet { get; set; }

        /// <summary>
        /// RequestedPictureTypes - the picture sets that are with prefilled and non-editable file name,
        /// and may be saved or not by the viewModel.
        /// </summary>
        public RequestedPictureTypes RequestedPictureTypes { get; set; }

        public bool SavePictures { get; set; }

        /// <summary>
        /// these are the pictures that were captured but must not be saved yet.
        /// Typically they will be saved/deleted after confirmation from the user.
        /// </summary>
        public ICollection<AddPictureForAssetUseCase.Parameter> UnsavedPicturesResult { get; set; }

        /// <summary>
        /// Pictures are saved by default; a caller must clear SavePictures explicitly to get them
        /// back unsaved through UnsavedPicturesResult.
        /// </summary>
        public AssetPictureParameters()
        {
            SavePictures = true;
        }
    }
}
