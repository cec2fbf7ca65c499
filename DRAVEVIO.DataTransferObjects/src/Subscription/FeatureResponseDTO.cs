namespace DRAVEVIO.DataTransferObjects.Subscription
{
    /// <summary>
    /// response dto for feature
    /// </summary>
    public class FeatureResponseDTO : FeatureBaseDTO
    {
        /// <summary>
        /// ID of feature
        /// </summary>
        public int featureID { get; set; }
    }
}
