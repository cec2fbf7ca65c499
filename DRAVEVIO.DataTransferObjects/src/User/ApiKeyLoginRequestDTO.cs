namespace DRAVEVIO.DataTransferObjects.User
{
    using System.ComponentModel.DataAnnotations;

    using Enumerations;

    /// <summary>
    /// Login info for api key
    /// </summary>
    public class ApiKeyLoginRequestDTO : BaseDTO
    {
        /// <summary>
        /// The api key
        /// </summary>
        [Required]
        public string apiKey { get; set; }

        /// <summary>
        /// The mobile device id
        /// </summary>
        [Required]
        public string deviceUID { get; set; }
    }
}
