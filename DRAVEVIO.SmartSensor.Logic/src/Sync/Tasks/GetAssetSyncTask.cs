/*
 * Refreshes the organization's assets from the server and then updates the firmware files that
 * belong to them. On success, the asset list is first written through PutAfterCleanAsync and only
 * then passed to DownloadFirmwareUseCase. The firmware step therefore always works on the list
 * just stored. If the write throws, the firmware step does not run.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class GetAssetSyncTask : SyncTaskBase
    {
        private readonly DownloadFirmwareUseCase _downloadFirmwareUseCase;
        private readonly AssetRepository _assetRepository;
        private readonly int _organizationID;
        private readonly ILocalization _localization;

        public GetAssetSyncTask(IApiInvoker apiInvoker,
           AssetRepository assetRepository,
           int organizationID,
           ChangeLog changeLog,
           ILocalization localization)
            : base(apiInvoker, changeLog)
        {
            // The firmware use case is built here on the same API invoker the task uses, rather
            // than being passed in by the factory.
            _downloadFirmwareUseCase = new DownloadFirmwareUseCase(apiInvoker);
            _assetRepository = assetRepository;
            _organizationID = organizationID;
            _localization = localization;
        }

        public async override Task ExecuteAsync()
        {
            var jobName = _localization.GetString("Sync_GetAssets");
            await this.InvokeApiAsync(jobName, AssetApi.GetAssets(_organizationID)
                              .OnSuccesAsync(async (List<AssetExtendedResponse> assets) =>
                              {
                                  await _assetRepository.PutAfterCleanAsync(assets);
                                  // The whole downloaded list is passed, with RemoveUnneededFiles
                                  // set to true.
                                  await _downloadFirmwareUseCase.ExecuteAsync(new DownloadFirmwareUseCase.Parameters()
                                  {
                                      Assets = assets,
                                      RemoveUnneededFiles = true
                                  });
                              }));
        }
    }
}
