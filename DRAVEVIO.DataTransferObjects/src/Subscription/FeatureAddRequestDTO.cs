namespace DRAVEVIO.DataTransferObjects.Subscription
{
    /// <summary>
    /// add request dto for feature
    /// </summary>
    public class FeatureAddRequestDTO : FeatureBaseDTO
    {
        /// <summary>
        /// Description of feature
        /// </summary>
        public string description { get; set; }
    }
}
