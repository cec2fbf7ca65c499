namespace DRAVEVIO.DataTransferObjects.User
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// User profile response data transfer object.
    /// </summary>
    public class UserProfileResponseDTO : BaseDTO
    {
        /// <summary>
        /// User measurement units list.
        /// </summary>
        public IList<UserMeasurementUnitResponseDTO> userMeasurementUnits { get; set; }

        /// <summary>
        /// User language information.
        /// </summary>
        public UserLanguageResponseDTO userLanguage { get; set; }

        /// <summary>
        /// Managed user request timestamp.
        /// </summary>
        public DateTime? managedUserRequestTimestamp { get; set; }

        /// <summary>
        /// Disable notifications
        /// </summary>
        public bool disableNotifications { get; set; }

        /// <summary>
        /// Indicates whether to use reduced images
        /// </summary>
        public bool useReducedSizeForPictures { get; set; }
    }
}
