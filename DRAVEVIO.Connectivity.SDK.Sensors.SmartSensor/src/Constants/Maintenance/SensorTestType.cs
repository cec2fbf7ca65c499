namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Maintenance
{
    /// <summary>
    /// Sub-type byte sent with the SensorTest maintenance command. Values 0x02 and 0x04 label the
    /// results.
    /// </summary>
    internal class SensorTestType
    {
        /// <summary>
        ///     <para>Get existing self-test data.</para>
        ///     <para>Value: 0x00</para>
        /// </summary>
        internal const byte GetExistingSelfTest = 0x00;

        /// <summary>
        ///     <para>Get new self-test data.</para>
        ///     <para>Value: 0x01</para>
        /// </summary>
        internal const byte GetNewSelfTest = 0x01;

        /// <summary>
        ///     <para>Sensor self-test result.</para>
        ///     <para>Value: 0x02</para>
        /// </summary>
        internal const byte SelfTestResult = 0x02;

        /// <summary>
        ///     <para>Get damage report.</para>
        ///     <para>Value: 0x03</para>
        /// </summary>
        internal const byte GetDamageReport = 0x03;

        /// <summary>
        ///     <para>Damage report result.</para>
        ///     <para>Value: 0x04</para>
        /// </summary>
        internal const byte DamageReport = 0x04;
    }
}
