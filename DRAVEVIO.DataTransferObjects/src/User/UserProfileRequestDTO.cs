namespace DRAVEVIO.DataTransferObjects.User
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// User profile request data transfer object.
    /// </summary>
    public class UserProfileRequestDTO : BaseDTO
    {
        /// <summary>
        /// User measurement units list.
        /// </summary>
        [Required]
        public IList<UserMeasurementUnitRequestDTO> userMeasurementUnits { get; set; }

        /// <summary>
        /// Selected language code.
        /// </summary>
        public string selectedLanguageCode { get; set; }

        /// <summary>
        /// Disable notifications
        /// </summary>
        public bool? disableNotifications { get; set; }

        /// <summary>
        /// Indicates whether to use reduced images
        /// </summary>
        public bool? useReducedSizeForPictures { get; set; }
    }
}
