/*
 * Refreshes the list of asset types from the server and hands the response to the repository's
 * PutAfterCleanAsync under a localized job name. The task reads no data from its change log.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class GetAssetTypeSyncTask : SyncTaskBase
    {
        private readonly AssetTypeRepository _assetTypeRepository;
        private readonly ILocalization _localization;

        public GetAssetTypeSyncTask(IApiInvoker apiInvoker, AssetTypeRepository assetTypeRepository, ChangeLog changeLog, ILocalization localization)
            : base(apiInvoker, changeLog)
        {
            _assetTypeRepository = assetTypeRepository;
            _localization = localization;
        }

        public async override Task ExecuteAsync()
        {
            var jobName = _localization.GetString("Sync_GetAssetTypes");

            // Unlike the other download tasks here, this request takes no organization id, so the
            // factory builds the task without reading the session.
            await this.InvokeApiAsync(jobName, AssetTypeApi.GetAssetTypes()
                .OnSuccesAsync(async response => await _assetTypeRepository.PutAfterCleanAsync(response)));
        }
    }
}
