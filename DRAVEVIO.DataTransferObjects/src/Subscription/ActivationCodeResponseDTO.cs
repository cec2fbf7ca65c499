namespace DRAVEVIO.DataTransferObjects.Subscription
{
    using System;

    using DRAVEVIO.DataTransferObjects.Enumerations;
    using DRAVEVIO.DataTransferObjects.SensorType;
    using DRAVEVIO.DataTransferObjects.User;

    /// <summary>
    /// response dto for activation code
    /// </summary>
    public class ActivationCodeResponseDTO : ActivationCodeBaseDTO
    {
        /// <summary>
        /// activation code
        /// </summary>
        public string activationCode { get; set; }

        /// <summary>
        /// user who activated this code
        /// <br />
        /// for redeemed codes only
        /// </summary>
        public int userID { get; set; }

        /// <summary>
        /// user who activated this code
        /// <br />
        /// for redeemed codes only
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// sensor identifier on which this code was activated
        /// <br />
        /// for redeemed codes only
        /// </summary>
        public string sensorIdentifier { get; set; }

        /// <summary>
        /// state of this code
        /// </summary>
        public ActivationCodeState state { get; set; }

        /// <summary>
        /// subscription level details
        /// </summary>
        public SubscriptionLevelDTO subscriptionLevel { get; set; }

        /// <summary>
        /// sensor type details
        /// </summary>
        public SensorTypeResponseDTO sensorType { get; set; }

        /// <summary>
        /// creation date
        /// </summary>
        public DateTime createdOn { get; set; }

        /// <summary>
        /// expiration date
        /// <br />
        /// for generated codes only
        /// </summary>
        public DateTime expirationDate { get; set; }

        /// <summary>
        /// Sensor owner details.
        /// </summary>
        public UserOrganizationResponseDTO organization { get; set; }

        /// <summary>
        /// state date
        /// </summary>
        public DateTime stateDate { get; set; }
    }
}
