/*
 * Declares the account and organization membership endpoints for Refit; several calls name no user
 * at all, so the server can go only by the bearer token sent with every request.
 */
#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.DataTransferObjects.User;
using Refit;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Service.Apis
{
    /// <summary>
    /// Refit interface for the signed-in user's account and organization membership.
    /// </summary>
    [Headers("Authorization: Bearer")]
    public interface IUserApi
    {
        /// <summary>
        /// Joins by organization name; CreateOrganizationAsync and ConvertPrivateOrganizationAsync
        /// post the same request type.
        /// </summary>
        [Post("/Users/Organization/Join")]
        Task<UserOrganizationResponseDTO> JoinOrganizationViaNameAsync([Body] UserOrganizationRequestDTO request);

        [Post("/Users/Organization")]
        Task<UserOrganizationResponseDTO> CreateOrganizationAsync([Body(BodySerializationMethod.Serialized)] UserOrganizationRequestDTO request);

        [Post("/Users/Organization/JoinByEmail")]
        Task<UserOrganizationResponseDTO> JoinOrganizationViaEmailAsync([Body] UserOrganizationReferenceRequestDTO request);

        /// <summary>
        /// No body is sent; nothing in the request names an organization.
        /// </summary>
        [Post("/Users/Organization/JoinPrivate")]
        Task<UserOrganizationResponseDTO> JoinPrivateOrganizationAsync();

        [Put("/Users/Organization/ConvertPrivate")]
        Task<UserOrganizationResponseDTO> ConvertPrivateOrganizationAsync([Body] UserOrganizationRequestDTO request);

        /// <summary>
        /// Like DeleteAccountAsync, this sends no body and no id, so it acts on the user behind the
        /// token.
        /// </summary>
        [Delete("/Users/Organization")]
        Task DeleteUserFromOrganizationAsync();

        /// <summary>
        /// Answers with a list of the same response type the join calls return.
        /// </summary>
        [Get("/Users/OrganizationHistory")]
        Task<List<UserOrganizationResponseDTO>> GetOrganizationHistoryAsync();

        [Delete("/Users")]
        Task DeleteAccountAsync();

        /// <summary>
        /// An empty user name asks for the signed-in user.
        /// </summary>
        [Get("/Users")]
        Task<UserResponseDTO> GetUserAsync(string userName);
    }
}
