namespace DRAVEVIO.DataTransferObjects.User
{
    using DRAVEVIO.DataTransferObjects.Enumerations;

    /// <summary>
    /// User role information
    /// </summary>
    public class RoleResponseDTO : BaseDTO
    {
        /// <summary>
        /// User role id
        /// </summary>
        public int? roleID { get; set; }

        /// <summary>
        /// Role name
        /// </summary>
        public string roleName { get; set; }

        /// <summary>
        /// Role type
        /// </summary>
        public RoleType roleType { get; set; }
    }
}
