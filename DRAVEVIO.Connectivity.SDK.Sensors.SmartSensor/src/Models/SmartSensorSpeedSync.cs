using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     <para>The SS speed sync and slip measurement configuration.</para>
    /// </summary>
    public class SmartSensorSpeedSync
    {
        /// <summary>
        ///     <para>Gets or sets a value indicating whether Speed Sync is enabled.</para>
        /// </summary>
        public bool Enable { get; set; }

        /// <summary>
        ///     <para>Gets or sets the type of Reference Sensor which provides Speed Sync.</para>
        /// </summary>
        public SpeedSyncSensorType SensorType { get; set; }

        /// <summary>
        ///     <para>Timestamp of the sensor rotations which will be used to calculate slip.</para>
        /// </summary>
        public int Timestamp { get; set; }

        /// <summary>
        ///     <para>Gets or sets the motor SmartSensor mac.</para>
        ///     <para>This sets the mac of the motor SmartSensor that will have its Speed Sync configuration.</para>
        /// </summary>
        public string MotorSensorMAC { get; set; }
    }
}
