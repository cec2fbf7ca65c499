namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// base dto for user group
    /// </summary>
    public abstract class UserGroupBaseDTO : BaseDTO
    {
        /// <summary>
        /// Group name
        /// </summary>
        [Required]
        public string userGroupName { get; set; }
    }
}
