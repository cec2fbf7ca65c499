/*
 * Wraps user-profile endpoints as static IApiCall factories: a read mapped back to
 * UserProfileResponse, a setter for the preferred unit standard, and a profile update that goes
 * through CreateSyncableApiCall with a ChangeLog. UserProfileApiProfile declares the maps,
 * including a two-way map between the app-side and transfer-side MeasurementUnitStandard enums.
 */
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Mapping.Converters;
using DRAVEVIO.SmartSensor.Logic.Network.Service.Apis;
using System;
using AutoMapper;
using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    public class UserProfileApi : BaseApi<IUserProfileApi>
    {
        /// </inheritdoc>
        public static IApiCall<UserProfileResponse> GetUserProfile()
        {
            return CreateApiCall(async () =>
            {
                var userProfile = await Api.GetUserProfileAsync();

                var result = Map<UserProfileResponse>(userProfile);

                return result;
            });
        }

        /// </inheritdoc>
        public static IApiCall<bool> SetPreferredUnitStandard(MeasurementUnitStandard standard)
        {
            return CreateApiCall(async () =>
            {
                // The parameter's MeasurementUnitStandard resolves to the DataModels.Enums type
                // imported above, so the transfer-side enum must be spelled out in full. The
                // conversion uses the map declared with ReverseMap in the profile.
                var t = Map<DRAVEVIO.DataTransferObjects.Enumerations.MeasurementUnitStandard>(standard);
                await Api.SetPreferredUnitStandardAsync(t);
                return true;
            });
        }

        /// </inheritdoc>
        public static IApiCall<bool> UpdateUserProfile(UserProfileEditRequest request)
        {
            // The ChangeLog sets no EntityId, so that field keeps its default value, and true is
            // passed as the last argument.
            return CreateSyncableApiCall(async () =>
            {
                var t = Map<UserProfileRequestDTO>(request);
                await Api.UpdateUserProfileAsync(t);
                return true;
            }, new ChangeLog { Method = ChangeMethod.Update, Type = EntityType.Profile }, true);
        }

        protected override AutoMapper.Profile ProvideMapProfile()
        {
            return new UserProfileApiProfile();
        }
    }

    class UserProfileApiProfile : AutoMapper.Profile
    {
        public UserProfileApiProfile()
        {
            CreateMap<UserProfileResponseDTO, UserProfileResponse>();
            CreateMap<UserProfileEditRequest, UserProfileRequestDTO>();
            CreateMap<UserMeasurementUnitRequest, UserMeasurementUnitRequestDTO>();
            CreateMap<UserMeasurementUnitResponseDTO, UserMeasurementUnitResponse>();
            CreateMap<UserLanguageResponseDTO, UserLanguageResponse>();

            // ReverseMap registers the opposite direction as well, so Map can convert either enum
            // into the other.
            CreateMap<DRAVEVIO.DataTransferObjects.Enumerations.MeasurementUnitStandard, DRAVEVIO.SmartSensor.Logic.DataModels.Enums.MeasurementUnitStandard>().ReverseMap();

            // This map is built with UserProfileEditRequestConverter rather than by member names.
            CreateMap<UserProfileResponse, UserProfileEditRequest>().ConvertUsing<UserProfileEditRequestConverter>();
        }
    }
}
