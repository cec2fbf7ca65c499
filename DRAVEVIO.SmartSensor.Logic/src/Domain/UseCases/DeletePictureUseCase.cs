/*
 * Deletes a batch of asset pictures on the server one at a time and mirrors each successful
 * deletion in the local asset repository. Entries without an asset UniqueID or without a picture
 * are skipped and do not count as failures. A failed API call sets a flag shared with the failure
 * lambda, and the rest of the batch still runs. After the loop the callback gets a single success
 * or failure report, and an empty batch reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class DeletePictureUseCase : IUseCase<IEnumerable<DeletePictureUseCase.Parameter>, DeletePictureUseCase.ICallback>
    {
        private readonly AssetRepository _assetRepo;
        private readonly IApiInvoker _apiInvoker;

        public DeletePictureUseCase(IApiInvoker apiInvoker)
        {
            _apiInvoker = apiInvoker;
            _assetRepo = new AssetRepository();
        }

        public async Task ExecuteAsync(IEnumerable<Parameter> parameters, ICallback callback = null)
        {
            var hasFail = false;

            // Each entry's request is awaited before the next starts.
            foreach (var parameter in parameters)
            {
                if(parameter?.Asset?.UniqueID != null)
                {
                    if(parameter?.AssetPicture != null)
                    {
                        var asset = parameter.Asset;
                        await _apiInvoker.InvokeAsync(
                            AssetApi.DeletePicture(asset.AssetID, asset.UniqueID, parameter.AssetPicture)
                            .OnSuccesAsync(async resp =>
                            {
                                await UpdateRepositoryAsync(parameter);
                            })
                            .OnFailure(error =>
                            {
                                // One failure makes the whole batch report failure, but deletions
                                // that already succeeded remain, both on the server and locally.
                                hasFail = true;
                            })
                        );
                    }
                }
            }
            if(!hasFail)
            {
                callback?.OnPictureDeletionSuccess();
            }
            else
            {
                callback?.OnPictureDeletionFail();
            }
        }

        /// <summary>
        /// Nothing to cancel; a running batch finishes.
        /// </summary>
        public void Stop()
        {

        }

        /// <summary>
        /// Matches the picture by UniqueId; when the local list does not contain it, nothing is
        /// written. The removal changes the asset object passed in, so the caller's instance is
        /// updated too.
        /// </summary>
        private async Task UpdateRepositoryAsync(Parameter parameter)
        {
            var asset = parameter.Asset;
            var deletedPicture = asset.AssetPictures.FirstOrDefault(p => p.UniqueId == parameter.AssetPicture.UniqueId);
            if(deletedPicture != null)
            {
                parameter.Asset.AssetPictures.Remove(deletedPicture);
                await _assetRepo.PutAsync(asset);
            }
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }

            public AssetPictureRequest AssetPicture { get; set; }
        }

        public interface ICallback
        {
            void OnPictureDeletionSuccess();

            void OnPictureDeletionFail();
        }
    }
}
