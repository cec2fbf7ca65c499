namespace DRAVEVIO.DataTransferObjects.UserGroup
{
    /// <summary>
    /// request dto for user group
    /// </summary>
    public class UserGroupRequestDTO : UserGroupBaseDTO
    {
    }
}
