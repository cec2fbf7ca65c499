namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    /// <summary>
    /// response dto for user group
    /// </summary>
    public class UserGroupResponseDTO : UserGroupBaseDTO
    {
        /// <summary>
        /// id of user group
        /// </summary>
        public int userGroupID { get; set; }

        /// <summary>
        /// indicates whether it is main user group
        /// </summary>
        public bool isMainGroup { get; set; }

        /// <summary>
        /// organization id of the group
        /// </summary>
        public int organizationID { get; set; }

        /// <summary>
        /// indicates whether user group is trusted, null for private organization users
        /// </summary>
        public bool? isTrusted { get; set; }
    }
}
