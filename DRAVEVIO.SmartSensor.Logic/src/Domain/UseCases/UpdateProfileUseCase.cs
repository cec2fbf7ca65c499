/*
 * Applies a profile edit to the locally stored user profile and sends it to the server only if
 * something changed. ExecuteAsync reads the first stored profile. GetUpdatedProfileOrDefault then
 * merges the request into it and returns null when the request changes nothing. A changed profile
 * replaces the stored one before the server request is made, and the outcome is reported through
 * the callback. If there is no stored profile, or the request is null, nothing is done and no
 * callback is called.
 */
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class UpdateProfileUseCase : IUseCase<UserProfileEditRequest, UpdateProfileUseCase.ICallback>
    {
        public interface ICallback
        {
            void OnUpdateSuccess();
            void OnUpdateFail();
            void OnProfileDidNotChange();
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly UserProfileRepository _userProfileRepo;

        public UpdateProfileUseCase(IApiInvoker apiInvoker)
        {
            _apiInvoker = apiInvoker;
            _userProfileRepo = new UserProfileRepository();
        }

        public async Task ExecuteAsync(UserProfileEditRequest request, ICallback callback = null)
        {
            var existedProfileList = await _userProfileRepo.GetAllAsync();
            var existedProfile = existedProfileList?.FirstOrDefault();

            // Both values are needed: without a stored profile there is nothing to compare with.
            // In either case the method returns without any callback.
            if (existedProfile != null && request != null)
            {
                UserProfileResponse updatedProfile = GetUpdatedProfileOrDefault(existedProfile, request);

                if (updatedProfile != null)
                {
                    // The local store is updated before the server request, so the stored copy
                    // holds the edit whichever callback follows.
                    await _userProfileRepo.PutAfterCleanAsync(updatedProfile);

                    // The original request is sent, not the merged profile, so the server gets
                    // exactly the fields the caller supplied.
                    await _apiInvoker.InvokeAsync(UserProfileApi.UpdateUserProfile(request)
                                                                .OnSucces((bool response) =>
                                                                {
                                                                    callback?.OnUpdateSuccess();
                                                                })
                                                                .OnFailure((ApiError apiError) =>
                                                                {
                                                                    callback?.OnUpdateFail();
                                                                }));
                }
                else
                {
                    callback?.OnProfileDidNotChange();
                }
            }
        }

        public void Stop()
        {
        }

        /// <summary>
        /// Changes the stored profile object in place. Any unit group, the language or the
        /// picture-size flag that differs marks the profile as changed.
        /// </summary>
        private UserProfileResponse GetUpdatedProfileOrDefault(UserProfileResponse existedProfile, UserProfileEditRequest updateRequest)
        {
            bool isProfileChanged = false;
            foreach (UserMeasurementUnitResponse existedSetting in existedProfile.UserMeasurementUnits)
            {
                // Matched by unit group ID. Groups that exist only in the request are ignored, and
                // groups the request leaves out keep their current unit.
                UserMeasurementUnitRequest newUnit = updateRequest.UserMeasurementUnits
                                                                  .FirstOrDefault(p => p.MeasurementUnitGroupID == existedSetting.MeasurementUnitGroupID);
                // Only a different standard counts as a change. For example, a group stored with
                // one standard and requested with another gets both its standard and its symbol
                // replaced. A matching standard leaves even a differing symbol untouched.
                if (newUnit != null && newUnit.MeasurementUnitStandard != existedSetting.MeasurementUnitStandard)
                {
                    isProfileChanged = true;

                    existedSetting.MeasurementUnitStandard = newUnit.MeasurementUnitStandard;
                    existedSetting.MeasurementUnitSymbol = newUnit.MeasurementUnitSymbol;
                }
            }

            // A profile with no language always counts as changed.
            if (existedProfile.UserLanguage == null || !existedProfile.UserLanguage.LanguageCode.Equals(updateRequest.SelectedLanguageCode))
            {
                isProfileChanged = true;

                existedProfile.UserLanguage = new UserLanguageResponse
                {
                    LanguageCode = updateRequest.SelectedLanguageCode,
                    LanguageName = Configuration.SupportedLanguagesTitles[System.Array.IndexOf(Configuration.SupportedLanguages, updateRequest.SelectedLanguageCode)],
                };
            }

            // A null request value means the setting is left as it is. Only a non-null value that
            // differs is applied.
            if (existedProfile.UseReducedSizeForPictures != updateRequest.UseReducedSizeForPictures &&
                updateRequest.UseReducedSizeForPictures != null)
            {
                isProfileChanged = true;
                existedProfile.UseReducedSizeForPictures = (bool)updateRequest.UseReducedSizeForPictures;
            }

            return isProfileChanged ? existedProfile : null;
        }
    }
}
