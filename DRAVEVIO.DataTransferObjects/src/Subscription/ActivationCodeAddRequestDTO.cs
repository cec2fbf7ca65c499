namespace DRAVEVIO.DataTransferObjects.Subscription
{
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// add request dto for activation code
    /// </summary>
    public class ActivationCodeAddRequestDTO : ActivationCodeBaseDTO
    {
        /// <summary>
        /// Number of codes to be created for a bulk request.
        /// </summary>
        public int numberOfCodesToBeCreated;

        /// <summary>
        /// sensor type associated with activation code
        /// </summary>
        [Required]
        public int sensorTypeID { get; set; }

        /// <summary>
        /// subscriptionLevelID associated with activation code
        /// </summary>
        [Required]
        public int subscriptionLevelID { get; set; }
    }
}
