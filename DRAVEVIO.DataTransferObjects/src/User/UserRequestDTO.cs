namespace DRAVEVIO.DataTransferObjects.User
{
    using Enumerations;

    /// <summary>
    /// user request data transfer object
    /// </summary>
    public class UserRequestDTO : BaseDTO
    {
        /// <summary>
        /// GIS number
        /// </summary>
        public string GISNumber { get; set; }

        /// <summary>
        /// firstname
        /// </summary>
        public string firstName { get; set; }

        /// <summary>
        /// last name
        /// </summary>
        public string lastName { get; set; }

        /// <summary>
        /// registration type
        /// </summary>
        public UserRegistrationType userRegistrationType { get; set; }
    }
}
