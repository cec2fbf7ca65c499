namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// add request dto for api key
    /// </summary>
    public class ApiKeyAddRequestDTO : ApiKeyBaseDTO
    {
    }
}
