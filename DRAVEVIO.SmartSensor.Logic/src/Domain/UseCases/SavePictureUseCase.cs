/*
 * Stores a picture received as base64 on disk and records its file path in the picture cache.
 * ExecuteAsync keeps the parameter in a field that both private steps read, decodes and writes the
 * file, and updates the cache entry for the picture's unique ID only when a non-empty path comes
 * back. The cache entry is created on first save; later saves replace the path for the same
 * picture size and keep the others.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class SavePictureUseCase : IUseCase<SavePictureUseCase.Parameter>
    {
        public class Parameter
        {
            public AssetPictureRequest AssetPicture { get; set; }
            public PictureSize PictureSize { get; set; }
        }

        private readonly PictureCacheRepository _pictureCacheRepo;
        /// <summary>
        /// Set at the start of each ExecuteAsync and read by both private steps, so they act on the
        /// current call's picture and size.
        /// </summary>
        private Parameter _parameter;

        public SavePictureUseCase()
        {
            _pictureCacheRepo = new PictureCacheRepository();
        }

        public async Task ExecuteAsync(Parameter parameter)
        {
            _parameter = parameter;

            // A null parameter, picture or file content makes the call a no-op.
            if (_parameter?.AssetPicture?.FileContent != null)
            {
                var path = await SavePictureInFileAsync();

                if (!string.IsNullOrEmpty(path))
                {
                    await SavePathInCacheRepositoryAsync(path);
                }
            }
        }

        public void Stop() { }

        private async Task<string> SavePictureInFileAsync()
        {
            var picture = _parameter.AssetPicture;

            // Invalid base64 makes Convert.FromBase64String throw FormatException, which
            // propagates out of ExecuteAsync before any file or cache change.
            byte[] pictureBytes = Convert.FromBase64String(picture.FileContent);

            //save Picture in file
            return await PictureUtils.SavePictureAsync(picture.UniqueId, _parameter.PictureSize, pictureBytes);
        }

        private async Task SavePathInCacheRepositoryAsync(string picturePathStr)
        {
            var picture = _parameter.AssetPicture;

            //find the AssetPictureResponse
            var assetPicture = await _pictureCacheRepo.FindAsync(p => p.UniqueId == picture.UniqueId);

            var picturePath = new AssetPicturePath
            {
                Path = picturePathStr,
                Size = _parameter.PictureSize
            };

            // A missing entry gets a new response with this single path.
            if (assetPicture == null)
            {
                //create response object
                assetPicture = new AssetPictureResponse
                {
                    UniqueId = picture.UniqueId,
                    PictureType = picture.PictureType,
                    PicturePath = new List<AssetPicturePath> { picturePath }
                };
            }
            else
            {
                // Dropping the path for this size first keeps one path per size; for example,
                // saving the same size twice leaves only the second path.
                assetPicture.PicturePath.Remove(p => p.Size == _parameter.PictureSize);
                //add the path
                assetPicture.PicturePath.Add(picturePath);
            }

            // The same call stores both a new entry and an updated one.
            await _pictureCacheRepo.PutAsync(assetPicture);
        }
    }
}
