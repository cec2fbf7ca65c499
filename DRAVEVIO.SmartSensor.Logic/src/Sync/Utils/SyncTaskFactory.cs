/*
 * Turns each change log into the sync task that carries it out. BuildTask asks ChangeLogTraslator
 * which kind of task the change log needs and reads the organization id from the session only for
 * the four task kinds that take it. It then returns a new task wired with the shared API invoker,
 * localization and the matching repositories. The repositories are created once in the
 * constructor, so every task built by one factory shares the same instances. A change log whose
 * task kind has no case here yields null.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks;
using DRAVEVIO.SmartSensor.Logic.Sync.Tasks.Base;

namespace DRAVEVIO.SmartSensor.Logic.Sync.Utils
{
    public class SyncTaskFactory
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ILocalization _localization;
        private readonly ISessionStore _sessionStore;
        private readonly ILogger _logger;
        private readonly AssetRepository _assetRepository;
        private readonly PlantRepository _plantRepository;
        private readonly AssetGroupRepository _assetGroupRepository;
        private readonly AssetTypeRepository _assetTypeRepository;
        private readonly EventRepository _eventRepository;
        private readonly UserProfileRepository _userProfileRepository;
        private readonly SensorFeatureRepository _sensorFeatureRepository;
        private readonly MeasurementDataRepository _measurementDataRepository;
        private readonly PictureCacheRepository _pictureRepository;

        /// <summary>
        /// This field is not readonly: builds of GetPlant, GetAssets, GetAssetGroups and GetEvents
        /// tasks overwrite it, and all other builds leave it at its last value. For example, a
        /// GetAssets build under organization 7 stores 7. After the session switches to 9, the next
        /// GetEvents build stores 9, while the GetAssets task already built still holds 7, because
        /// the id is passed by value.
        /// </summary>
        private int _organizationID;

        public SyncTaskFactory(IApiInvoker apiInvoker,
            ISessionStore sessionStore,
            ILogger logger,
            ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _localization = localization;
            _sessionStore = sessionStore;
            _logger = logger;

            // The repositories are built with no arguments and kept for the factory's lifetime,
            // and tasks receive these instances rather than new ones.
            _assetRepository = new AssetRepository();
            _plantRepository = new PlantRepository();
            _assetGroupRepository = new AssetGroupRepository();
            _assetTypeRepository = new AssetTypeRepository();
            _eventRepository = new EventRepository();
            _userProfileRepository = new UserProfileRepository();
            _sensorFeatureRepository = new SensorFeatureRepository();
            _measurementDataRepository = new MeasurementDataRepository();
            _pictureRepository = new PictureCacheRepository();
        }

        /// <summary>
        /// A new task object is returned on every call, even for two change logs of the same kind.
        /// </summary>
        public ISyncTask BuildTask(ChangeLog changeLog)
        {
            var taskType = ChangeLogTraslator.FindTask(changeLog);

            // Read on every build, not in the constructor, so a change of organization in the
            // session reaches the next task built. Only the tasks that use it read it, since Value
            // throws if the session has no OrganizationID.
            if (taskType == ChangeLogTask.GetPlant || taskType == ChangeLogTask.GetAssets
                || taskType == ChangeLogTask.GetAssetGroups || taskType == ChangeLogTask.GetEvents)
                _organizationID = _sessionStore.AuthSession.OrganizationID.Value;

            switch (taskType)
            {
                case ChangeLogTask.AddPlant:
                    return new AddPlantSyncTask(_apiInvoker, _plantRepository, changeLog, _localization);
                case ChangeLogTask.AddAsset:
                    return new AddAssetSyncTask(_apiInvoker, _assetRepository, _plantRepository, changeLog, _localization);
                case ChangeLogTask.AddSensorFeature:
                    return new AddSensorFeatureSyncTask(_apiInvoker, _assetRepository, _sensorFeatureRepository, changeLog, _localization);
                case ChangeLogTask.UpdateAsset:
                    return new UpdateAssetSyncTask(_apiInvoker, _assetRepository, _plantRepository, changeLog, _localization);
                case ChangeLogTask.DeleteAsset:
                    // This task gets no repository, only the API invoker, the change log and
                    // localization.
                    return new DeleteAssetSyncTask(_apiInvoker, changeLog, _localization);
                case ChangeLogTask.AddPicture:
                // Both picture kinds share one task, which chooses between upload and delete by
                // the change log's Method, not by the kind found here.
                case ChangeLogTask.DeletePicture:
                    return new AddOrDeletePictureSyncTask(_apiInvoker, _assetRepository, _pictureRepository, changeLog, _localization);
                case ChangeLogTask.UpdateFavorite:
                    return new UpdateFavoriteAssetSyncTask(_apiInvoker, _assetRepository, changeLog, _localization);
                case ChangeLogTask.UpdateProfile:
                    return new UpdateProfileSyncTask(_apiInvoker, _userProfileRepository, changeLog, _localization);
                case ChangeLogTask.AddMeasurement:
                    return new AddMeasurementSyncTask(_apiInvoker, _assetRepository, _measurementDataRepository, changeLog, _localization);
                case ChangeLogTask.AddLogReport:
                    // The log report task is the only one given the logger.
                    return new PostAppLogSyncTask(_apiInvoker, _logger, changeLog, _localization);
                case ChangeLogTask.GetPlant:
                    return new GetPlantSyncTask(_apiInvoker, _plantRepository, _organizationID, changeLog, _localization);
                case ChangeLogTask.GetAssets:
                    return new GetAssetSyncTask(_apiInvoker, _assetRepository, _organizationID, changeLog, _localization);
                case ChangeLogTask.GetAssetGroups:
                    return new GetAssetGroupSyncTask(_apiInvoker, _assetGroupRepository, _organizationID, changeLog, _localization);
                case ChangeLogTask.GetAssetTypes:
                    // Asset types are requested without an organization id, so this case is not
                    // part of the session read above.
                    return new GetAssetTypeSyncTask(_apiInvoker, _assetTypeRepository, changeLog, _localization);
                case ChangeLogTask.GetEvents:
                    return new GetEventSyncTask(_apiInvoker, _eventRepository, _organizationID, changeLog, _localization);
                case ChangeLogTask.AddEvent:
                    return new AddEventSyncTask(_apiInvoker, _eventRepository, _assetRepository, changeLog, _localization);
                case ChangeLogTask.UpdateAID:
                    return new UpdateAIDSyncTask(_apiInvoker, _assetRepository, changeLog, _localization);
                case ChangeLogTask.UpdatePasskey:
                    return new UpdatePasskeySyncTask(_apiInvoker, _assetRepository, changeLog, _localization);
                // Any task kind without a case here returns null instead of a task, so callers get
                // null for it.
                default:
                    return null;
            }
        }
    }
}
