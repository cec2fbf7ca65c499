namespace DRAVEVIO.DataTransferObjects.Subscription
{
    /// <summary>
    /// base dto for subscription model
    /// </summary>
    public class SubscriptionBaseDTO : BaseDTO
    {
        /// <summary>
        /// Type of subscription
        /// </summary>
        public SubscriptionLevelDTO subscriptionLevel { get; set; }

        /// <summary>
        /// whether basic (free) subscription
        /// </summary>
        public bool isBasicSubscription { get; set; }

        /// <summary>
        /// whether trial subscription
        /// </summary>
        public bool isTrialSubscription { get; set; }
    }
}
