namespace DRAVEVIO.DataTransferObjects.Subscription
{
    /// <summary>
    /// add request dto for api group
    /// </summary>
    public class ApiGroupAddRequestDTO : ApiGroupBaseDTO
    {
        /// <summary>
        /// Description of api group
        /// </summary>
        public string description { get; set; }
    }
}
