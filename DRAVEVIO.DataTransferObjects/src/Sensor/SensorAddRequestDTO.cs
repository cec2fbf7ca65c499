namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    using DRAVEVIO.DataTransferObjects.Asset;

    /// <summary>
    /// add request dto for Sensor
    /// </summary>
    public class SensorAddRequestDTO : SensorBaseDTO
    {
        /// <summary>
        /// sensor type Id
        /// </summary>
        [Required]
        public int sensorTypeID { get; set; }

        /// <summary>
        /// Sensor property values
        /// </summary>
        public IList<SensorPropertyValueRequestDTO> sensorProperties { get; set; }

        /// <summary>
        /// Asset property values
        /// </summary>
        public IList<AssetPropertyValueRequestDTO> assetProperties { get; set; }

        /// <summary>
        /// subscription level name
        /// </summary>
        public string subscriptionLevelName { get; set; }

        /// <summary>
        /// subscription start date
        /// </summary>
        public DateTime? subcriptionStartDate { get; set; }

        /// <summary>
        /// subscription duration
        /// </summary>
        public int subscriptionDuration { get; set; }
    }
}
