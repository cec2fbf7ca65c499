namespace DRAVEVIO.DataTransferObjects.User
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// User reference organization data transfer object.
    /// </summary>
    public class UserOrganizationReferenceRequestDTO : BaseDTO
    {
        /// <summary>
        /// User email address.
        /// </summary>
        [Required]
        public string emailAddress { get; set; }
    }
}
