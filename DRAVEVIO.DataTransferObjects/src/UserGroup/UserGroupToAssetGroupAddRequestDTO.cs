namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// request information to add user group to asset group
    /// </summary>
    public class UserGroupToAssetGroupAddRequestDTO : UserGroupToAssetGroupRemoveRequestDTO
    {
        /// <summary>
        /// role that has to be assigned
        /// </summary>
        [Required]
        public int roleID { get; set; }
    }
}
