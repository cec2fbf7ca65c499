namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     <para>SpeedMagRMS Slope and Offset</para>
    /// </summary>
    public class SmartSensorSpeedMagRMS
    {
        /// <summary>
        ///     <para>Gets or sets the SpeedMagRMS slope.</para>
        ///     <para>This is the slope used related to MagnetometerRms and corresponding Speed.</para>
        /// </summary>
        public float SpeedMagRMSSlope { get; set; }

        /// <summary>
        ///     <para>Gets or sets the SpeedMagRMS offset.</para>
        ///     <para>This is the offset used related to MagnetometerRms and corresponding Speed.</para>
        /// </summary>
        public float SpeedMagRMSOffset { get; set; }
    }
}
