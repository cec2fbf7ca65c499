/*
 * Refreshes the local asset groups of one organization from the server. The organization id is
 * fixed when the task is built. The request runs through the base class's InvokeApiAsync under a
 * localized job name, and on success the response is handed to the repository's
 * PutAfterCleanAsync.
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
    public class GetAssetGroupSyncTask : SyncTaskBase
    {
        private readonly AssetGroupRepository _assetGroupRepository;
        /// <summary>
        /// The factory reads this from the session at build time, and a task built earlier keeps
        /// the id it was given.
        /// </summary>
        private readonly int _organizationID;
        private readonly ILocalization _localization;

        public GetAssetGroupSyncTask(IApiInvoker apiInvoker, AssetGroupRepository assetGroupRepository, int organizationID, ChangeLog changeLog, ILocalization localization)
            : base(apiInvoker, changeLog)
        {
            _assetGroupRepository = assetGroupRepository;
            _organizationID = organizationID;
            _localization = localization;
        }

        public async override Task ExecuteAsync()
        {
            var jobName = _localization.GetString("Sync_GetAssetGroups");

            await this.InvokeApiAsync(jobName, AssetGroupApi.GetAssetGroup(this._organizationID)
                .OnSuccesAsync(async response => await _assetGroupRepository.PutAfterCleanAsync(response)));
        }
    }
}
