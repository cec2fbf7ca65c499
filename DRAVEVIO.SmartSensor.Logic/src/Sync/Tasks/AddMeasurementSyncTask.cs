/*
 * Uploads the measurement data recorded for an asset. The measurement row and the asset are both
 * looked up with the same change log entity id, matched against the measurement's asset unique id
 * and the asset's unique id. The asset's server id is copied into the measurement before the post,
 * and the outcome of the call is not acted on here.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Tasks
{
    public class AddMeasurementSyncTask : SyncTaskBase
    {
        private readonly AssetRepository _assetRepository;
        private readonly MeasurementDataRepository _measurementDataRepository;
        private readonly ILocalization _localization;

        public AddMeasurementSyncTask(IApiInvoker apiInvoker, AssetRepository assetRepository, MeasurementDataRepository measurementDataRepository, ChangeLog changeLog, ILocalization localization)
            : base(apiInvoker, changeLog)
        {
            _assetRepository = assetRepository;
            _measurementDataRepository = measurementDataRepository;
            _localization = localization;
        }

        public override async Task ExecuteAsync()
        {
            var measurementData = await _measurementDataRepository.FindAsync(a => a.AssetUniqueID.Equals(_changeLog.EntityId));
            var asset = await _assetRepository.FindAsync(a => a.UniqueID.Equals(_changeLog.EntityId));
            // If either lookup comes back empty, the change is reported done without any call.
            if (measurementData == null || asset == null)
            {
                _syncJobCallback?.OnSyncJobDone(_changeLog);
                return;
            }
            
            // The id is copied at send time from the locally stored asset rather than kept in the
            // measurement row.
            measurementData.AssetID = asset.AssetID;
            string jobName = string.Format(_localization.GetString("Sync_AddMeasurements"), asset.AssetName);
            await InvokeApiAsync(jobName,
                MeasurementApi.PostMeasurementData(measurementData));
        }
    }
}
