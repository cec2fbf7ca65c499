using DRAVEVIO.DataTransferObjects.Sensor;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    /// <summary>
    /// The SensorDetailsResponseDTO class defines the data transfer object with sensor details properties back to the caller View.
    /// </summary>
    public class SensorDetailsResponseDTO : BaseDTO
    {

        /// <summary>
        /// Represents sensor identifier
        /// </summary>
        public string sensorIdentifier { get; set; }

        /// <summary>
        /// Represents hardware revision
        /// </summary>
        public HardwareRevisionResponseDTO hardware { get; set; }

        /// <summary>
        /// Represents firmware version
        /// </summary>
        public string firmwareVersion { get; set; }

        /// <summary>
        /// Represents commissioning date
        /// </summary>
        public DateTime? commissioningDate { get; set; }

        /// <summary>
        /// Represents sensor features 
        /// </summary>
        public IList<SensorFeatureValueSimpleResponseDTO> features { get; set; }

        /// <summary>
        /// Represents sensor properties
        /// </summary>
        public IList<SensorPropertyValueResponseDTO> properties { get; set; }

        /// <summary>
        /// Represents sensor subscription details
        /// </summary>
        public SensorSubscriptionDetailsResponseDTO subscription { get; set; }
    }
}
