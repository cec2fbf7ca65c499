namespace DRAVEVIO.SmartSensor.Logic.DataModels
{
    /// <summary>
    /// Kind of entity a change log entry applies to.
    /// </summary>
    public enum EntityType
    {
        /// <summary>
        ///Asset
        /// </summary>
        Asset,
        /// <summary>
        ///AssetGroup
        /// </summary>
        AssetGroup,
        /// <summary>
        ///AssetType
        /// </summary>
        AssetType,
        /// <summary>
        ///Profile
        /// </summary>
        Profile,
        /// <summary>
        ///Plant
        /// </summary>
        Plant,
        /// <summary>
        ///Favorite
        /// </summary>
        Favorite,
        /// <summary>
        ///Measurement
        /// </summary>
        Measurement,
        /// <summary>
        ///Picture
        /// </summary>
        Picture,
        /// <summary>
        ///Events
        /// </summary>
        Events,
        /// <summary>
        ///LogReport
        /// </summary>
        LogReport,
        /// <summary>
        ///Sensor Feature
        /// </summary>
        SensorFeature,

        /// <summary>
        ///Authentication ID
        /// </summary>
        AuthenticationID,

        /// <summary>
        ///Passkey
        /// </summary>
        Passkey

    }
}
