namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// Response of the api key login
    /// </summary>
    public class ApiKeyLoginResponseDTO : BaseDTO
    {
        /// <summary>
        /// Login response information and authentication tokens
        /// </summary>
        public LoginResponseDTO loginResponse { get; set; }

        /// <summary>
        /// Name of the user generated
        /// </summary>
        public string userName { get; set; }
    }
}
