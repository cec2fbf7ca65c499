/*
 * Uploads a batch of asset pictures one at a time and reports one overall outcome. For each item,
 * a successful upload updates the asset's picture list, saves the asset locally and then stores
 * the picture through SavePictureUseCase. A single failed or skipped item makes the whole batch
 * report failure, but the remaining items are still attempted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Network.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class AddPictureForAssetUseCase : IUseCase<IEnumerable<AddPictureForAssetUseCase.Parameter>, AddPictureForAssetUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly AssetRepository _assetRepo;
        private readonly SavePictureUseCase _savePictureUseCase;

        public AddPictureForAssetUseCase(IApiInvoker apiInvoker)
        {
            _apiInvoker = apiInvoker;
            _assetRepo = new AssetRepository();
            _savePictureUseCase = new SavePictureUseCase();
        }

        public async Task ExecuteAsync(IEnumerable<Parameter> parameters, ICallback callback = null)
        {
            if(parameters != null)
            {
                // An empty sequence leaves this false, so it reports success; a null sequence
                // reports nothing at all.
                bool hasFail = false;
                foreach (var item in parameters)
                {
                    if(await PostPictureAsync(item) == false)
                    {
                        hasFail = true;
                    }
                }

                if(hasFail == false)
                {
                    callback?.OnPictureAddSuccess();
                }
                else
                {
                    callback?.OnPictureAddFail();
                }
            }
        }

        public void Stop()
        {
        }
        /// <summary>
        /// Returns false without calling the API when the item, its picture or the picture content
        /// is null. The flag is set only inside the result handlers and read after InvokeAsync
        /// returns.
        /// </summary>
        async Task<bool> PostPictureAsync(Parameter parameter)
        {
            bool isSuccess = false;
            if(parameter?.AssetPicture?.FileContent != null)
            {
                await _apiInvoker.InvokeAsync(AssetApi.AddPicture(parameter.Asset.AssetID, parameter.Asset.UniqueID, parameter.AssetPicture)
                    .OnSuccesAsync(async (AssetPictureResponse pictureResp) => 
                    {
                        await UpdateAssetRepositoryAsync(pictureResp, parameter.Asset);
                        // The picture is stored only after the asset record has been updated.
                        await SavePictureAsync(parameter);
                        isSuccess = true;
                    })
                    .OnFailure( (ApiError error) => 
                    {
                        isSuccess = false;
                    }));
            }

            return isSuccess;
        }

        /// <summary>
        /// Passes on only the picture request and the requested size; the asset itself is not used
        /// in this step.
        /// </summary>
        async Task SavePictureAsync(Parameter parameter)
        {

            await _savePictureUseCase.ExecuteAsync(
                new SavePictureUseCase.Parameter()
                {
                    AssetPicture = parameter.AssetPicture,
                    PictureSize = parameter.PictureSize
                });
        }

        async Task UpdateAssetRepositoryAsync(AssetPictureResponse picture, AssetExtendedResponse asset)
        {
            if (asset.AssetPictures == null)
            {
                asset.AssetPictures = new List<AssetPictureResponse>();
            }
            // A picture whose UniqueId is already on the asset changes nothing and triggers no
            // save.
            if (asset.AssetPictures.FirstOrDefault(p => p.UniqueId == picture.UniqueId) == null)
            {
                // Non-attachment types hold one picture per type, so any older picture of that
                // type is removed first, while attachments accumulate. For example, a new picture
                // of a non-attachment type replaces the old one of that type, but a third
                // attachment simply joins the other two.
                if (picture.PictureType != AssetPictureType.Attachment)
                    asset.AssetPictures.RemoveAll(p => p.PictureType == picture.PictureType);
                asset.AssetPictures.Add(picture);
                await _assetRepo.PutAsync(asset);
            }
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            public AssetPictureRequest AssetPicture { get; set; }
            public PictureSize PictureSize { get; set; }
        }

        public interface ICallback
        {
            void OnPictureAddSuccess();
            void OnPictureAddFail();
        }
    }
}
