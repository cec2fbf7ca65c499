/*
 * Removes cached pictures that none of the given assets still reference. ExecuteAsync loads every
 * cached picture entry and builds a lookup of the non-empty picture unique IDs found across the
 * assets' pictures. Each cached entry whose ID is not in that lookup has its files deleted from
 * disk and then its cache record removed. A null parameter or asset list removes nothing, but an
 * empty asset list removes every cached picture.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class MaintainPictureCacheUseCase : IUseCase<MaintainPictureCacheUseCase.Parameter>
    {
        public class Parameter
        {
            public IEnumerable<AssetExtendedResponse> Assets { get; set; }
        }

        private readonly PictureCacheRepository _pictureCacheRepo;

        public MaintainPictureCacheUseCase()
        {
            _pictureCacheRepo = new PictureCacheRepository();
        }

        public async Task ExecuteAsync(Parameter parameter)
        {
            var picturesInCache = await _pictureCacheRepo.GetAllAsync();
            // ToDictionary is used only as a fast ID lookup; if two asset pictures share a
            // UniqueId it throws ArgumentException and nothing is removed.
            var requiredPictureIds = parameter?.Assets?.SelectMany(p => p.AssetPictures)?.Where(p => !string.IsNullOrEmpty(p.UniqueId))?.Select(p => p.UniqueId)?.ToDictionary(p => p, p => p);

            // Null here means the asset list itself was missing, so the cache is left untouched
            // rather than treated as wanted by no asset.
            if (requiredPictureIds != null)
            {
                //only those that do not correspond to any picture from server
                var picturesToRemove = picturesInCache.Where(p => !requiredPictureIds.ContainsKey(p.UniqueId));

                foreach (var picture in picturesToRemove)
                {
                    await RemovePictureAsync(picture);
                }
            }
        }

        public void Stop() { }

        /// <summary>
        /// Deletes the file for each stored size first and the cache record last, keyed by the
        /// picture's UniqueId.
        /// </summary>
        private async Task RemovePictureAsync(AssetPictureResponse picture)
        {
            //remove file
            foreach (var picturePath in picture.PicturePath)
            {
                await FileUtils.DeleteFileAsync(picturePath.Path);
            }

            //remove path from cache
            await _pictureCacheRepo.DeleteByKeyAsync(picture.UniqueId);
        }
    }
}
