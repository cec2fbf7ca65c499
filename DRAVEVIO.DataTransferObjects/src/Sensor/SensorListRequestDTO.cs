namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// request dto list for Sensor
    /// </summary>
    public class SensorListRequestDTO : BaseDTO
    {
        /// <summary>
        /// sensor type Id
        /// </summary>
        [Required]
        public int sensorTypeID { get; set; }

        /// <summary>
        /// list of sensro identifiers to query
        /// </summary>
        [Required]
        public IList<string> sensorIdentifiers { get; set; }
    }
}
