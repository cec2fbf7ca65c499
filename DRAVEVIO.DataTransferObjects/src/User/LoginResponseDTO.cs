namespace DRAVEVIO.DataTransferObjects.User
{
    using System;

    using Enumerations;

    /// <summary>
    /// Login information
    /// </summary>
    public class LoginResponseDTO : BaseDTO
    {
        /// <summary>
        /// ID of the logged in user
        /// </summary>
        public int? userID { get; set; }

        /// <summary>
        /// login timestamp
        /// </summary>
        public DateTime? timestamp { get; set; }

        /// <summary>
        /// jwt authentication token, returned from the token request
        /// </summary>
        public string authToken { get; set; }

        /// <summary>
        /// refresh token
        /// </summary>
        public string refreshToken { get; set; }

        /// <summary>
        /// expiration date time, returned from the jwt authentication token request
        /// </summary>
        public DateTime? expiration { get; set; }

        /// <summary>
        /// Organization ID
        /// </summary>
        public int? organizationID { get; set; }

        /// <summary>
        /// indicates whether the user is working in his private organization
        /// </summary>
        public bool isPrivateOrganization { get; set; }

        /// <summary>
        /// organization name
        /// </summary>
        public string organizationName { get; set; }

        /// <summary>
        /// indicates whether the user is super admin or not
        /// </summary>
        public bool isSuperAdmin { get; set; }

        /// <summary>
        /// GIS number of the user
        /// </summary>
        public string GISNumber { get; set; }

        /// <summary>
        /// user's first name
        /// </summary>
        public string firstName { get; set; }

        /// <summary>
        /// user's last name
        /// </summary>
        public string lastName { get; set; }

        /// <summary>
        /// A value UserRegistrationType enum value
        /// </summary>
        public UserRegistrationType userRegistrationType { get; set; }

        /// <summary>
        /// Indicates whether the user request to be converted into a managed user is allowed and not processed
        /// </summary>
        public bool isManagedUserRequestAllowed { get; set; }
    }
}
