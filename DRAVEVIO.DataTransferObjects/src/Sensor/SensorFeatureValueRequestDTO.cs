namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// request dto for sensor feature value
    /// </summary>
    public class SensorFeatureValueRequestDTO : BaseDTO
    {
        /// <summary>
        /// data base key of sensor feature
        /// </summary>
        [Required]
        public string featureKey { get; set; }

        /// <summary>
        /// value of sensor feature
        /// </summary>
        [Required]
        public object featureValue { get; set; }

        /// <summary>
        /// date and time of creation
        /// </summary>
        [Required]
        public DateTime timeStamp { get; set; }
    }
}
