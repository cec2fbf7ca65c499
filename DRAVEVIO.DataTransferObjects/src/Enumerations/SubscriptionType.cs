namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Defines subscription types
    /// </summary>
    public enum SubscriptionType
    {
        /// <summary>
        /// Undefined (0) means unset, while None (1) means no subscription.
        /// </summary>
        Undefined = 0,
        None = 1,
        Full = 2,
        Basic = 3
    }
}
