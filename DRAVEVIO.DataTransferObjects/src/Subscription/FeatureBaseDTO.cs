namespace DRAVEVIO.DataTransferObjects.Subscription
{
    using System.ComponentModel.DataAnnotations;

    using DRAVEVIO.DataTransferObjects.Enumerations;

    /// <summary>
    /// base dto for feature
    /// </summary>
    public class FeatureBaseDTO : BaseDTO
    {
        /// <summary>
        /// Name of feature
        /// </summary>
        [Required]
        public string featureName { get; set; }

        /// <summary>
        /// Code of feature
        /// </summary>
        [Required]
        public string featureCode { get; set; }
    }
}
