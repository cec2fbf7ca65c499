namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    /// <summary>
    /// response information for user to invite to a group
    /// </summary>
    public class UserToGroupInviteResponseDTO : UserToGroupInviteRequestDTO
    {
        /// <summary>
        /// unique id generated during the invite process
        /// </summary>
        public string uniqueID { get; set; }
    }
}
