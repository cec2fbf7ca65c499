namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// request information to add user to a group
    /// </summary>
    public class UserToGroupAddRequestDTO : UserToGroupRemoveRequestDTO
    {
        /// <summary>
        /// role that has to be assigned
        /// </summary>
        [Required]
        public int roleID { get; set; }
    }
}
