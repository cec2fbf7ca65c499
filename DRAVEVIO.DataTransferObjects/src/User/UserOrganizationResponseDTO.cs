namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// User organization response dto.
    /// </summary>
    public class UserOrganizationResponseDTO : UserOrganizationBaseDTO
    {
        /// <summary>
        /// Organization id.
        /// </summary>
        public int? organizationID { get; set; }

        /// <summary>
        /// Whether organization is private or not.
        /// </summary>
        public bool isPrivateOrgarnization { get; set; }
    }
}
