/*
 * Uploads the user's measurement unit settings as a profile edit. Only the first stored profile is
 * used and the change log's entity id is not consulted, so if several profiles are stored only the
 * first is sent.
 */
using System.Linq;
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
    public class UpdateProfileSyncTask : SyncTaskBase
    {
        private readonly UserProfileRepository _userProfileRepository;
        private readonly ILocalization _localization;

        public UpdateProfileSyncTask(IApiInvoker apiInvoker, UserProfileRepository userProfileRepository, ChangeLog changeLog, ILocalization localization)
            : base(
                apiInvoker,
                changeLog)
        {
            _userProfileRepository = userProfileRepository;
            _localization = localization;
        }

        public override async Task ExecuteAsync()
        {
            var userProfiles = await _userProfileRepository.GetAllAsync();
            var profile = userProfiles?.FirstOrDefault();
            // A null result from the repository and an empty list both end the change as done,
            // with no call.
            if (profile == null)
            {
                _syncJobCallback?.OnSyncJobDone(_changeLog);
                return;
            }

            string jobName = _localization.GetString("Sync_UpdateUserProfile");
            await InvokeApiAsync(jobName,
               UserProfileApi.UpdateUserProfile(new UserProfileEditRequest()
               {
                   UserMeasurementUnits = profile.UserMeasurementUnits?.Cast<UserMeasurementUnitRequest>().ToList()
               }));
        }
    }
}
