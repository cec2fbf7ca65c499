namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// request information for user to invite to a group
    /// </summary>
    public class UserToGroupInviteRequestDTO : UserGroupToAssetGroupAddRequestDTO
    {
        /// <summary>
        /// email addrss of the user to be invited
        /// </summary>
        [Required]
        public string userName { get; set; }

        /// <summary>
        /// organization id of the user
        /// </summary>
        [Required]
        public int organizationID { get; set; }
    }
}
