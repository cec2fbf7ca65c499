/*
 * Declares the profile endpoints for Refit, each sent with the bearer header.
 */
#region Using Directives

using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.User;
using Refit;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Service.Apis
{
    /// <summary>
    /// Refit interface for the signed-in user's profile.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IUserProfileApi
    {
        [Get("/UserProfile")]
        Task<UserProfileResponseDTO> GetUserProfileAsync();

        /// <summary>
        /// A PUT with no body: the standard goes in the query under the key standard.
        /// </summary>
        [Put("/UserProfile/PreferredUnitStandard")]
        Task SetPreferredUnitStandardAsync([AliasAs("standard")] MeasurementUnitStandard standard);

        /// <summary>
        /// The whole profile DTO is sent as the serialized body.
        /// </summary>
        [Put("/UserProfile")]
        Task UpdateUserProfileAsync([Body(BodySerializationMethod.Serialized)] UserProfileRequestDTO requestDto);
    }
}
