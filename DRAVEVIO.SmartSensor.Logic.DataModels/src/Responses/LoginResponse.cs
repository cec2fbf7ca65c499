/*
 * Carries the result of a login: user and organization data, the auth and refresh tokens, an
 * expiry and the registration type.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System;
    using Enums;

    public class LoginResponse
    {
        public int? UserId { get; set; }

        public DateTime? Timestamp { get; set; }

        public string AuthToken { get; set; }

        public string RefreshToken { get; set; }

        public DateTime? Expiration { get; set; }

        public int? OrganizationID { get; set; }

        public bool IsPrivateOrganization { get; set; }

        public string OrganizationName { get; set; }

        public bool IsSuperAdmin { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public UserRegistrationType UserRegistrationType { get; set; }

        /// <summary>
        /// Computed on each read, so it follows any later change to UserRegistrationType. It is
        /// true only when that value is ManagedExternalUser.
        /// </summary>
        public bool IsManagedUser => UserRegistrationType == UserRegistrationType.ManagedExternalUser;
    }
}
