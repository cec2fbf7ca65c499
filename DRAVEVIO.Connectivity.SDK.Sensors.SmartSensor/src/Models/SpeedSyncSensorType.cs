namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    /// SpeedSyncSensorType  
    /// Represents the type of the sensor the smart sensor measures.  
    /// </summary>
    public enum SpeedSyncSensorType
    {
        /// <summary>
        /// Smart sensor is measuring a <see cref="Pump"/>.
        /// </summary>
        Pump = 0,

        /// <summary>
        /// Smart sensor is measuring a <see cref="Motor"/>.
        /// </summary>
        Motor = 1
    }
}
