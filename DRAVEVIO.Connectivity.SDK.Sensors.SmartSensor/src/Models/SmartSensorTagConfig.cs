namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models
{
    /// <summary>
    ///     <para>Smart Sensor Tag Configuration </para>
    /// </summary>
    public class SmartSensorTagConfig
    {
        /// <summary>
        ///     <para>Gets or sets the magnetometer repetition XY.</para>
        ///     <para>The number of repetitions hat will be issued for the X and Y magnetometer setup</para>
        /// </summary>
        public byte MagRepXY { get; set; }

        /// <summary>
        ///     <para>Gets or sets the magnetometer repetition Z.</para>
        ///     <para>The number of repetitions hat will be issued for the Z magnetometer setup</para>
        /// </summary>
        public byte MagRepZ { get; set; }

        /// <summary>
        ///     <para>Gets or sets the magnetometer RMS threshold X.</para>
        ///     <para>The RMS threshold value on X for running speed detection in high resolution mode</para>
        /// </summary>
        public byte MagRmsThX { get; set; }

        /// <summary>
        ///     <para>Gets or sets the magnetometer RMS threshold Y.</para>
        ///     <para>The RMS threshold value on Y for running speed detection in high resolution mode</para>
        /// </summary>
        public byte MagRmsThY { get; set; }

        /// <summary>
        ///     <para>Gets or sets the magnetometer RMS threshold Z.</para>
        ///     <para>The RMS threshold value on Z for running speed detection in high resolution mode</para>
        /// </summary>
        public byte MagRmsThZ { get; set; }

        /// <summary>
        ///     <para>Gets or sets the magnetometer Zero crossing start stop.</para>
        /// </summary> 
        public byte MagZcStartStop { get; set; }

        /// <summary>
        ///     <para>Gets or sets the acceleration sampling frequency.</para>
        /// </summary> 
        public byte AccSampFreq { get; set; }

        /// <summary>
        ///     <para>Gets or sets the acceleration sampling range.</para>
        /// </summary> 
        public byte AccSampRange { get; set; }

        /// <summary>
        ///     <para>Gets or sets the BLE advertisement interval.</para>
        ///     <para>The advertisement time interval for the BLE messages in mili seconds</para>
        /// </summary> 
        public short BleAdvInterval { get; set; }

        /// <summary>
        ///     <para>Gets or sets a value indicating whether the BLE led will be turned on.</para>
        /// </summary> 
        public byte BleLedEn { get; set; }

        /// <summary>
        ///     <para>Gets or sets the BLE mode.</para>
        /// </summary> 
        public byte BleMode { get; set; }

        /// <summary>
        ///     <para>Gets or sets the time that the LED will be on.</para>
        ///     <para>The time in mili seconds that the BLE led will stay on while acquiring data</para>
        /// </summary> 
        public short BleOnTime { get; set; }

        /// <summary>
        ///     <para>Gets or sets the time that the LED will be off.</para>
        ///     <para>The time in mili seconds that the BLE led will stay off while acquiring data</para>
        /// </summary> 
        public short BleOffTime { get; set; }

        /// <summary>
        ///     <para>Gets or sets the trend trigger.</para>
        ///     <para>The trigger time interval in minutes for the trend message to be sent</para>
        /// </summary> 
        public ushort TrendInterval { get; set; }

        /// <summary>
        ///     <para>Gets or sets a value indicating whether the debug led is turned on.</para>
        /// </summary> 
        public byte DbgLed { get; set; }

        /// <summary>
        ///     <para>Gets or sets a value indicating how long a SS has been running since last reset.</para>
        ///     <para>This is only avaliable for SmartSensors with a firmware version above 8.7.</para>
        /// </summary> 
        public short TagUptimeCount { get; set; }

        /// <summary>
        ///     <para>Gets or sets a value indicating total time running of a SS.</para>
        ///     <para>This is only avaliable for SmartSensors with a firmware version above 8.7.</para>
        /// </summary> 
        public short TagLifetimeCount { get; set; }
    }
}
