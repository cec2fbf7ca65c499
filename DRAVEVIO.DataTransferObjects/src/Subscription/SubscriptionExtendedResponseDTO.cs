namespace DRAVEVIO.DataTransferObjects.Subscription
{
    using System.Collections.Generic;

    /// <summary>
    /// response dto for subscription model
    /// </summary>
    public class SubscriptionExtendedResponseDTO : SubscriptionResponseDTO
    {
        /// <summary>
        /// List of features for subscription
        /// </summary>
        public IList<FeatureResponseDTO> features { get; set; }
    }
}
