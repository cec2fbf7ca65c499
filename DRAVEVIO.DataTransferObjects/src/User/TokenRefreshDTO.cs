namespace DRAVEVIO.DataTransferObjects.User
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// refresh token data transfer object
    /// </summary>
    public class TokenRefreshDTO : BaseDTO
    {
        /// <summary>
        /// device id of the user
        /// </summary>
        public string deviceUID { get; set; }

        /// <summary>
        /// refresh token
        /// </summary>
        [Required]
        public string refreshToken { get; set; }
    }
}
