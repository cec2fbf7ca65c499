namespace DRAVEVIO.DataTransferObjects.Subscription
{
    /// <summary>
    /// response dto for api group
    /// </summary>
    public class ApiGroupResponseDTO : ApiGroupBaseDTO
    {
        /// <summary>
        /// ID of API group
        /// </summary>
        public int apiGroupID { get; set; }
    }
}
