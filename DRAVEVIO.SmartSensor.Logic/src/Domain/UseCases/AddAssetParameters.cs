/*
 * Carries the inputs of one add-asset run: the asset to create, optional picture uploads and
 * optional sensor feature requests.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class AddAssetParameters
    {
        public AssetExtendedResponse AddAssetRequest { get; set; }
        public IEnumerable<AddPictureForAssetUseCase.Parameter> PictureRequests { get; set; }
        /// <summary>
        /// A mutable collection, because the add-asset use case appends a derived feature request
        /// to it.
        /// </summary>
        public ICollection<SensorFeatureRequest> FeatureRequests { get; set; }
    }
}
