/*
 * Wraps account and organization endpoints as static IApiCall factories, each built around an
 * async lambda. The lambda maps the request to a transfer object when there is one, awaits the
 * inherited Api client and maps the reply back. All of them use plain CreateApiCall and pass no
 * ChangeLog. Their request and response types go through the convention maps in UserApiProfile,
 * which copy same-named members and use no custom converters.
 */
using DRAVEVIO.DataTransferObjects.User;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Mapping.Converters;
using DRAVEVIO.SmartSensor.Logic.Network.Service.Apis;
using AutoMapper;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    public class UserApi : BaseApi<IUserApi>
    {
        public static IApiCall<UserOrganizationResponse> CreateOrganization(UserOrganizationRequest request)
        {
            return CreateApiCall(async () =>
            {
                // CreateOrganization, JoinOrganizationViaName and ConvertPrivateOrganization all
                // send the same UserOrganizationRequestDTO shape, so a change to that map affects
                // all three.
                var req = Map<UserOrganizationRequestDTO>(request);

                var response = await Api.CreateOrganizationAsync(req);

                return Map<UserOrganizationResponse>(response);
            });
        }
        public static IApiCall<bool> DeleteUserFromOrganization()
        {
            return CreateApiCall(async () =>
            {
                await Api.DeleteUserFromOrganizationAsync();
                // This returns true only after the awaited call completes; a failure surfaces as
                // an exception from the await, never as a false result.
                return true;
            });
        }
        public static IApiCall<UserOrganizationResponse> JoinOrganizationViaEmail(UserOrganizationReferenceRequest request)
        {
            return CreateApiCall(async () =>
            {

                // The reference request uses its own DTO map, unlike the name-based join.
                var req = Map<UserOrganizationReferenceRequestDTO>(request);

                var response = await Api.JoinOrganizationViaEmailAsync(req);

                // The join reply is mapped with the same UserOrganizationResponse map as creation
                // and conversion.
                var result = Map<UserOrganizationResponse>(response);

                return result;
            });
        }
        public static IApiCall<bool> DeleteUser()
        {
            return CreateApiCall(async () =>
            {

                await Api.DeleteAccountAsync();

                return true;
            });
        }
        public static IApiCall<UserOrganizationResponse> JoinOrganizationViaName(UserOrganizationRequest request)
        {
            return CreateApiCall(async () =>
            {

                var req = Map<UserOrganizationRequestDTO>(request);

                var response = await Api.JoinOrganizationViaNameAsync(req);

                var result = Map<UserOrganizationResponse>(response);

                return result;
            });

        }
        public static IApiCall<UserOrganizationResponse> JoinPrivateOrganization()
        {
            return CreateApiCall(async () =>
            {

                // No request body is built here; only the reply is mapped.
                var response = await Api.JoinPrivateOrganizationAsync();

                var result = Map<UserOrganizationResponse>(response);

                return result;
            });

        }
        public static IApiCall<UserOrganizationResponse> ConvertPrivateOrganization(UserOrganizationRequest request)
        {
            return CreateApiCall(async () =>
            {

                var req = Map<UserOrganizationRequestDTO>(request);

                var response = await Api.ConvertPrivateOrganizationAsync(req);

                var result = Map<UserOrganizationResponse>(response);

                return result;
            });

        }

        public static IApiCall<List<UserOrganizationResponse>> GetOrganizationHistory()
        {
            return CreateApiCall(async () =>
            {

                var response = await Api.GetOrganizationHistoryAsync();

                // AutoMapper maps the list element by element with the UserOrganizationResponse
                // map, so an empty reply yields an empty list.
                var result = Map<List<UserOrganizationResponse>>(response);

                return result;
            });

        }
        /// </inheritdoc>
        public static IApiCall<UserResponse> GetCurrentUser()
        {
            return CreateApiCall(async () =>
            {
                var user = await Api.GetUserAsync(string.Empty);

                var result = Map<UserResponse>(user);

                return result;
            });
        }

        /// <summary>
        /// This returns a new UserApiProfile instance on every call.
        /// </summary>
        protected override Profile ProvideMapProfile()
        {
            return new UserApiProfile();
        }

    }
    /// <summary>
    /// These are plain convention maps: each copies members whose names match. Renaming a property
    /// on either side leaves that destination member at its default unless the map is configured
    /// for it.
    /// </summary>
    class UserApiProfile : AutoMapper.Profile
    {
        public UserApiProfile()
        {
            CreateMap<UserOrganizationRequest, UserOrganizationRequestDTO>();
            CreateMap<UserOrganizationResponseDTO, UserOrganizationResponse>();
            CreateMap<UserOrganizationReferenceRequest, UserOrganizationReferenceRequestDTO>();
            CreateMap<UserResponseDTO, UserResponse>();
        }
    }
}
