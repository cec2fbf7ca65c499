/*
 * Sends an asset deletion to the server using the delete request stored as the change log
 * parameter; no local repository is touched.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class DeleteAssetSyncTask : SyncTaskBase
    {
        private readonly ILocalization _localization;

        public DeleteAssetSyncTask(IApiInvoker apiInvoker, ChangeLog changeLog, ILocalization localization) : base(apiInvoker, changeLog)
        {
            _localization = localization;
        }

        public override async Task ExecuteAsync()
        {
            // If the parameter is missing or of another type, nothing is sent and no callback is
            // raised, not even done.
            if (_changeLog.Parameter is DeleteAssetRequest deleteRequest)
            {
                string jobName = string.Format(_localization.GetString("Sync_DeleteAsset"), deleteRequest.AssetName);
                await InvokeApiAsync(jobName,
                    AssetApi.DeleteAsset(deleteRequest));
            }
        }
    }
}
