namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System.Collections.Generic;

    using SensorType;

    /// <summary>
    /// response dto for sensor commsission status
    /// </summary>
    public class SensorCommissionStatusResponseDTO : BaseDTO
    {
        /// <summary>
        /// whether sensor is commissioned or not
        /// </summary>
        public bool isCommissioned { get; set; }

        /// <summary>
        /// list of configuration profiles available for sensor
        /// </summary>
        public IList<ConfigurationProfileDTO> configurationProfiles { get; set; }
    }
}
