namespace DRAVEVIO.DataTransferObjects.User
{
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// User Organization base DTO.
    /// </summary>
    public abstract class UserOrganizationBaseDTO : BaseDTO
    {
        /// <summary>
        /// organization name.
        /// </summary>
        [Required]
        [Description("Organization Name")]
        public string organizationName { get; set; }
    }
}
