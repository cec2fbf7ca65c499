namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// user response data transfer object
    /// </summary>
    public class UserResponseDTO : BaseDTO
    {
        /// <summary>
        /// user id
        /// </summary>
        public int userID { get; set; }

        /// <summary>
        /// user name
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// first name
        /// </summary>
        public string firstName { get; set; }

        /// <summary>
        /// last name
        /// </summary>
        public string lastName { get; set; }

        /// <summary>
        /// Email of the user
        /// </summary>
        public string UserEmail { get; set; }
 
        /// <summary>
        /// Organization Details
        /// </summary>
        public UserOrganizationResponseDTO organization { get; set; }
    }
}
