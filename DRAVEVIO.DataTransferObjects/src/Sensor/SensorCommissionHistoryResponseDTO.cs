namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System;
    using Enumerations;

    /// <summary>
    /// response dto for sensor commsission history
    /// </summary>
    public class SensorCommissionHistoryResponseDTO : BaseDTO
    {
        /// <summary>
        /// asset id
        /// </summary>
        public int assetID { get; set; }

        /// <summary>
        /// asset name
        /// </summary>
        public string assetName { get; set; }

        /// <summary>
        /// plant id
        /// </summary>
        public int plantID { get; set; }

        /// <summary>
        /// plant name
        /// </summary>
        public string plantName { get; set; }

        /// <summary>
        /// organization id
        /// </summary>
        public int organizationID { get; set; }

        /// <summary>
        /// organization Name
        /// </summary>
        public string organizationName { get; set; }

        /// <summary>
        /// whether organization is private or not
        /// </summary>
        public bool isPrivateOrganization { get; set; }

        /// <summary>
        /// delete reason id
        /// </summary>
        public DeletetionReason deleteReasonID { get; set; }

        /// <summary>
        /// commission history time stamp
        /// </summary>
        public DateTime deleteTimestamp { get; set; }

        /// <summary>
        /// commission history delete comment
        /// </summary>
        public string deleteComment { get; set; }

        /// <summary>
        /// user id
        /// </summary>
        public int userID { get; set; }

        /// <summary>
        /// user name
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// commissioning date
        /// </summary>
        public DateTime commisionedOn { get; set; }

        /// <summary>
        /// decommissioning date
        /// </summary>
        public DateTime decommisionedOn { get; set; }

        /// <summary>
        /// is Commissioned
        /// </summary>
        public bool isCommissioned { get; set; }
    }
}
