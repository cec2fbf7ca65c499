namespace DRAVEVIO.DataTransferObjects.Subscription
{
    /// <summary>
    /// response dto for api group
    /// </summary>
    public class ApiGroupExtendedResponseDTO : ApiGroupResponseDTO
    {
        /// <summary>
        /// Description of api group
        /// </summary>
        public string description { get; set; }
    }
}
