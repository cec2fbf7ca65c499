namespace DRAVEVIO.DataTransferObjects.Subscription
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// base dto for activation code
    /// </summary>
    public abstract class ActivationCodeBaseDTO : BaseDTO
    {
        /// <summary>
        /// subscription duration in month
        /// </summary>
        [Required]
        public int subscriptionDurationMonth { get; set; }
    }
}
