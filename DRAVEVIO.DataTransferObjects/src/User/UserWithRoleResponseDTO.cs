namespace DRAVEVIO.DataTransferObjects.User
{
    using Enumerations;

    /// <summary>
    /// user object with role
    /// </summary>
    public class UserWithRoleResponseDTO : UserResponseDTO
    {
        /// <summary>
        /// role id
        /// </summary>
        public int? roleID { get; set; }

        /// <summary>
        /// name of the user role
        /// </summary>
        public string roleName { get; set; }

        /// <summary>
        /// user role type
        /// </summary>
        public RoleType roleType { get; set; }
    }
}
