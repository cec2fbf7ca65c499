namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// request dto for sensor feature
    /// </summary>
    public class SensorFeatureRequestDTO : BaseDTO
    {
        /// <summary>
        /// sensor identifier
        /// </summary>
        [Required]
        public string sensorIdentifier { get; set; }

        /// <summary>
        /// sensor type Id
        /// </summary>
        [Required]
        public int sensorTypeID { get; set; }

        /// <summary>
        /// list of features for sensor feature request
        /// </summary>
        [Required]
        public IList<SensorFeatureValueRequestDTO> features { get; set; }
    }
}
