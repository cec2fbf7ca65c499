namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    /// <summary>
    /// user group response with role information
    /// </summary>
    public class UserGroupWithRoleResponseDTO : UserGroupResponseDTO
    {
        /// <summary>
        /// role id of the group
        /// </summary>
        public int? roleID { get; set; }

        /// <summary>
        /// role name of the group
        /// </summary>
        public string roleName { get; set; }

        /// <summary>
        /// whether role is inherited from the parent asset group
        /// </summary>
        public bool isRoleInherited { get; set; }
    }
}
