namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Remove Mapping between user and user group
    /// </summary>
    public class UserToGroupRemoveRequestDTO : BaseDTO
    {
        /// <summary>
        /// user id
        /// </summary>
        [Required]
        public int userID { get; set; }
    }
}
