namespace DRAVEVIO.DataTransferObjects.Subscription
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// Subscription level dto
    /// </summary>
    public class SubscriptionLevelDTO : BaseDTO
    {
        /// <summary>
        /// Name of the subscription level
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// Description of the subscription level
        /// </summary>
        [Description("Subscription Type")]
        public string description { get; set; }

        /// <summary>
        /// Id of subscription level
        /// </summary>
        public int? id { get; set; }
    }
}
