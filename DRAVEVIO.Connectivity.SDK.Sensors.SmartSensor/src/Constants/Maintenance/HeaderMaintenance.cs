namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Maintenance
{
    /// <summary>
    /// Each value is (Maintenance 0x04 &lt;&lt; 5) | SubcommandMaintenance. For example, 0x80 |
    /// 0x0a = 0x8a.
    /// </summary>
    internal class HeaderMaintenance
    {
        /// <summary>
        ///     <para>Header Acknowledge.</para>
        ///     <para>Value: 0x80</para>
        /// </summary>
        internal const byte Ack = 0x80;

        /// <summary>
        ///     <para>Header Not Acknowledge.</para>
        ///     <para>Value: 0x81</para>
        /// </summary>
        internal const byte Nack = 0x81;

        /// <summary>
        ///     <para>Header Factory Reset.</para>
        ///     <para>Value: 0x82</para>
        /// </summary>
        internal const byte FactoryReset = 0x82;

        /// <summary>
        ///     <para>Header Flight Mode.</para>
        ///     <para>Value: 0x83</para>
        /// </summary>
        internal const byte FlightMode = 0x83;

        /// <summary>
        ///     <para>Header Sensor Test.</para>
        ///     <para>Value: 0x84</para>
        /// </summary>
        internal const byte SensorTest = 0x84;

        /// <summary>
        ///     <para>Header Power Saving.</para>
        ///     <para>Value: 0x85</para>
        /// </summary>
        internal const byte PowerSaving = 0x85;

        /// <summary>
        ///     <para>Header SpeedMagRMS.</para>
        ///     <para>Value: 0x89</para>
        /// </summary>
        internal const byte SpeedMagRMS = 0x89;

        /// <summary>
        ///     <para>Header SpeedSync.</para>
        ///     <para>Value: 0x8a</para>
        /// </summary>
        internal const byte SpeedSync = 0x8a;
    }
}
