namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Remove Mapping between user group and asset group
    /// </summary>
    public class UserGroupToAssetGroupRemoveRequestDTO : BaseDTO
    {
        /// <summary>
        /// user group id
        /// </summary>
        [Required]
        public int userGroupID { get; set; }
    }
}
