namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Maintenance
{
    /// <summary>
    /// These must fit within Mask.Subcommand (0x1F) once combined with the header.
    /// </summary>
    internal class SubcommandMaintenance
    {
        /// <summary>
        ///     <para>Subcommand Acknowledge.</para>
        ///     <para>Value: 0x00</para>
        /// </summary>
        internal const byte Ack = 0x00;

        /// <summary>
        ///     <para>Subcommand Not Acknowledge.</para>
        ///     <para>Value: 0x01</para>
        /// </summary>
        internal const byte Nack = 0x01;

        /// <summary>
        ///     <para>Subcommand Factory Reset.</para>
        ///     <para>Value: 0x02</para>
        /// </summary>
        internal const byte FactoryReset = 0x02;

        /// <summary>
        ///     <para>Subcommand Flight Mode.</para>
        ///     <para>Value: 0x03</para>
        /// </summary>
        internal const byte FlightMode = 0x03;

        /// <summary>
        ///     <para>Subcommand Sensor Test.</para>
        ///     <para>Value: 0x04</para>
        /// </summary>
        internal const byte SensorTest = 0x04;

        /// <summary>
        ///     <para>Subcommand Power Saving.</para>
        ///     <para>Value: 0x05</para>
        /// </summary>
        internal const byte PowerSaving = 0x05;

        /// <summary>
        ///     <para>Subcommand SpeedMagRMS.</para>
        ///     <para>Value: 0x09</para>
        /// </summary>
        internal const byte SpeedMagRMS = 0x09;

        /// <summary>
        ///     <para>Subcommand SpeedSync.</para>
        ///     <para>Value: 0x0a</para>
        /// </summary>
        internal const byte SpeedSync = 0x0a;
    }
}
