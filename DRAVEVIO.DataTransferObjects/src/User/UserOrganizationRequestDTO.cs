namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// User organization request dto.
    /// </summary>
    public class UserOrganizationRequestDTO : UserOrganizationBaseDTO
    {
    }
}
