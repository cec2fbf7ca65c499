using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    /// <summary>
    /// Configuration profile for an asset type and the measurement types it records.
    /// </summary>
    public class ConfigurationProfile
    {
        /// <summary>
        /// Gets or sets the Configuration Profile ID.
        /// </summary>
        /// <value>
        /// The Configuration Profile ID.
        /// </value>
        public int? ConfigurationProfileId { get; set; }

        /// <summary>
        /// Gets or sets the Configuration profile Name.
        /// </summary>
        /// <value>
        /// The Configuration profile Name.
        /// </value>
        public string ConfigurationProfileName { get; set; }


        /// <summary>
        /// Gets or sets the Asset Type Id
        /// </summary>
        /// <value>
        /// The Asset Type Id
        /// </value>
        public AssetTypeId AssetTypeId { get; set; }

        /// <summary>
        /// Gets or sets the Asset type name.
        /// </summary>
        /// <value>
        /// The Asset Type Name.
        /// </value>
        public string AssetTypeName { get; set; }

        /// <summary>
        /// Gets or sets the list of MeasurementType, the configuration profile measures
        /// </summary>
        public IList<MeasurementType> MeasurementTypes { get; set; }
    }
}
