/*
 * Fetches configuration data from several APIs as one queued batch and stores each result locally.
 * ExecuteAsync first enqueues the calls for the package drop, a firmware list per sensor type, the
 * user profile, measurement units and organization history, then runs the whole queue with
 * InvokeQueueAsync. The callback is told about success or gets the queue's error. Each call's
 * success handler writes its data to a repository. The firmware-list handler also adds firmware
 * detail calls to the same queue while that queue is being processed.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class GetConfigDataUseCase : IUseCase<string, GetConfigDataUseCase.ICallback>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _session;
        private readonly ILocalStorage _localStorage;
        private readonly ILocalization _localization;
        /// <summary>
        /// Shared by all the enqueue helpers and by the success handlers that add follow-up calls;
        /// it is handed whole to InvokeQueueAsync.
        /// </summary>
        private readonly Queue<IApiCall> _apiCallQueue;
        private readonly PackageDropRepository _packageDropRepo;
        private readonly FirmwareRepository _firmwareRepo;
        private readonly FirmwareDetailsRepository _firmwareDetailsRepo;
        private readonly MeasurementUnitRepository _measurementUnitRepo;
        private readonly UserProfileRepository _userProfileRepo;
        private readonly OrganizationHistoryRepository _organizationHistoryRepo;

        public GetConfigDataUseCase(IApiInvoker apiInvoker, ISessionStore session, ILocalStorage localStorage, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _session = session;
            _localStorage = localStorage;
            _localization = localization;
            _apiCallQueue = new Queue<IApiCall>();
            _packageDropRepo = new PackageDropRepository();
            _firmwareRepo = new FirmwareRepository();
            _firmwareDetailsRepo = new FirmwareDetailsRepository();
            _measurementUnitRepo = new MeasurementUnitRepository();
            _userProfileRepo = new UserProfileRepository();
            _organizationHistoryRepo = new OrganizationHistoryRepository();
        }

        /// <summary>
        /// input is not used. The five helpers only build the queue, and nothing is sent until
        /// InvokeQueueAsync runs, which yields one result for the whole batch.
        /// </summary>
        public async Task ExecuteAsync(string input = null, ICallback callback = null)
        {
            GetPackageDrop();
            GetFirmwareList();
            GetUserProfile();
            GetUserMeasurementUnits();
            GetOrganizationHistory();
            QueueResult result = await _apiInvoker.InvokeQueueAsync(_apiCallQueue);
            if (result.IsSuccess)
            {
                callback?.OnGetConfigSuccess();
            }
            else
            {
                callback?.OnGetConfigFail(result.Error);
            }
        }

        public void Stop() { }

        private void GetPackageDrop()
        {
            _apiCallQueue.Enqueue(AssetTypeApi.GetPackageDrop().OnSuccesAsync(async (packageDrop) =>
            {
                // Package drop, measurement units, organization history and user profile are
                // stored with PutAfterCleanAsync, while firmware lists use PutAsync.
                await _packageDropRepo.PutAfterCleanAsync(packageDrop);
            }));
        }

        private void GetFirmwareList()
        {
            // Enqueues one firmware-list call per SensorType enum value; with three values, three
            // calls are queued.
            var sensorTypes = System.Enum.GetValues(typeof(SensorType)).Cast<SensorType>();
            _apiCallQueue.EnqueueRange(sensorTypes.Select(item => FirmwareApi.GetFirmwareList(item).OnSuccesAsync(async firmwares =>
            {
                if (firmwares != null && firmwares.Any())
                {
                    // Drops duplicate FirmwareIDs and keeps the first entry of each; for example,
                    // IDs 5, 5, 7 become 5, 7. A null or empty list skips both storing and the
                    // detail calls.
                    List<FirmwareResponse> uniqueFirmwares = firmwares.GroupBy(p => p.FirmwareID).Select(g => g.First()).ToList();
                    await _firmwareRepo.PutAsync(uniqueFirmwares);
                    // Adds detail calls to the queue that is currently running; whether they are
                    // run in this same batch depends on InvokeQueueAsync.
                    GetFirmwaresDetails(uniqueFirmwares);
                }
            })));
        }

        private void GetFirmwaresDetails(List<FirmwareResponse> firmwares)
        {
            foreach (var firmware in firmwares)
            {
                int firmwareID = firmware.FirmwareID;
                // One detail call per unique firmware, and each one stores its own result.
                _apiCallQueue.Enqueue(FirmwareApi.GetFirmwareDetail(firmwareID).OnSuccesAsync(async firmwareDetails =>
                {
                    await _firmwareDetailsRepo.PutAsync(firmwareDetails);
                }));
            }
        }

        private void GetUserProfile()
        {
            _apiCallQueue.Enqueue(UserProfileApi.GetUserProfile().OnSuccesAsync(async (userProfile) =>
            {
                await SaveUserProfileAsync(userProfile);
            }));
        }

        private void GetUserMeasurementUnits()
        {
            _apiCallQueue.Enqueue(MeasurementApi.GetUserMeasurementUnits().OnSuccesAsync(async (measurementUnitGroups) =>
            {
                await _measurementUnitRepo.PutAfterCleanAsync(measurementUnitGroups);
            }));
        }

        private void GetOrganizationHistory()
        {
            _apiCallQueue.Enqueue(UserApi.GetOrganizationHistory().OnSuccesAsync(async (organizationHistory) =>
            {
                await _organizationHistoryRepo.PutAfterCleanAsync(organizationHistory);
            }));
        }

        private async Task SaveUserProfileAsync(UserProfileResponse userProfile)
        {
            // The language code is written to local storage even when it is null.
            _localStorage.PutData("PreferredLanguage", userProfile?.UserLanguage?.LanguageCode);
            await _userProfileRepo.PutAfterCleanAsync(userProfile);
            // The active language changes only when the profile actually carries a language code.
            if (userProfile?.UserLanguage?.LanguageCode != null)
            {
                _localization.ChangeLanguage(userProfile?.UserLanguage?.LanguageCode);
            }
        }

        /// <summary>
        /// Receives one outcome for the whole batch: success, or the queue's error.
        /// </summary>
        public interface ICallback
        {
            void OnGetConfigSuccess();
            void OnGetConfigFail(ApiError error);
        }
    }
}
