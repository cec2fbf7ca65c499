namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using DRAVEVIO.DataTransferObjects.SensorType;
    using DRAVEVIO.DataTransferObjects.User;

    /// <summary>
    /// response dto for Sensor
    /// </summary>
    public class SensorResponseDTO : SensorBaseDTO
    {
        /// <summary>
        /// Id of the asset this Sensor is assigned to
        /// </summary>
        public int? assetID { get; set; }

        /// <summary>
        /// Id of the plant this Sensor is assigned to
        /// </summary>
        public int? plantID { get; set; }

        /// <summary>
        /// current firmware version on the sensor
        /// </summary>
        [Description("Current Firmware Version")]
        public string firmwareVersion { get; set; }

        /// <summary>
        /// Configuration Profile Associated
        /// </summary>
        [Description("Configuration Profile ID")]
        public int? configurationProfileID { get; set; }

        /// <summary>
        /// Configuration Profile name Associated
        /// </summary>
        [Description("Configuration Profile Name")]
        public string configurationProfileName { get; set; }

        /// <summary>
        /// Last activity date
        /// </summary>
        [Description("Last Activity Date")]
        public DateTime? lastActivityDate { get; set; }

        /// <summary>
        /// Last reset date
        /// </summary>
        [Description("Last Reset Date")]
        public DateTime? lastResetDate { get; set; }

        /// <summary>
        /// Plant name in which sensor has been installed / commissioned
        /// </summary>
        [Description("Plant Name")]
        public string plantName { get; set; }

        /// <summary>
        /// date on which sensor has been deployed
        /// </summary>
        [Description("Commisioning Date")]
        public DateTime? commisioningDate { get; set; }

        /// <summary>
        /// whether the sensor is installed on asset
        /// </summary>
        public bool isCommissioned { get; set; }

        /// <summary>
        /// firmware id
        /// </summary>
        public int firmwareID { get; set; }

        /// <summary>
        /// location information of sensor
        /// </summary>
        [Description("Location")]
        public string location { get; set; }

        /// <summary>
        /// Organization Details
        /// </summary>
        public UserOrganizationResponseDTO organization { get; set; }

        /// <summary>
        /// Sensor type details
        /// </summary>
        public SensorTypeDTO sensorType { get; set; }

        /// <summary>
        ///  property values
        /// </summary>
        public IList<SensorPropertyValueResponseDTO> properties { get; set; }

        /// <summary>
        /// Subscription information
        /// </summary>
        public SensorActiveSubscriptionResponseDTO subscription { get; set; }
    }
}
