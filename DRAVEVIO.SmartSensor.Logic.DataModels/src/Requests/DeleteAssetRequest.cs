namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    /// <summary>
    /// Body for deleting an asset, with a reason ID, an optional comment and an optional sensor
    /// reset.
    /// </summary>
    public class DeleteAssetRequest
    {
        /// <summary>
        /// Gets or sets a value indicating what the Reason for Deletion of asset for future reference
        /// </summary>       
        public int ReasonID { get; set; }

        /// <summary>
        /// Gets or sets optional comment 
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to reset of an Sensor unit
        /// Optional parameter 
        /// false => Default - skip the Reset of sensor
        /// true  => Reset or formats the sensor (Meaning it will delete the data and configuration of Sensor device)
        /// </summary>
        public bool ResetSensor { get; set; }

        /// <summary>
        /// Gets or sets the reset timestamp
        /// </summary>
        public System.Nullable<System.DateTime> ResetTimestamp { get; set; }

        /// <summary>
        /// Gets or sets a value indicating what Asset ID is 
        /// </summary>
        public int AssetId { get; set; }

        /// <summary>
        /// Gets or sets the Asset name
        /// </summary>
        public string AssetName { get; set; }
    }
}
