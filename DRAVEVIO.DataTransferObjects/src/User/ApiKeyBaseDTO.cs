namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// base dto for api key
    /// </summary>
    public class ApiKeyBaseDTO : BaseDTO
    {
        /// <summary>
        /// Name of api key
        /// </summary>
        public string name { get; set; }
    }
}
