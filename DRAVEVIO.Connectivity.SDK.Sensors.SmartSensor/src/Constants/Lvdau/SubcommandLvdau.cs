namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau
{
    /// <summary>
    /// The low 5 bits of the HeaderLvdau values.
    /// </summary>
    internal class SubcommandLvdau
    {
        /// <summary>
        ///     <para>Subcommand Start.</para>
        ///     <para>Value: 0x01</para>
        /// </summary>
        internal const byte Start = 0x01;

        /// <summary>
        ///     <para>Subcommand Request.</para>
        ///     <para>Value: 0x02</para>
        /// </summary>
        internal const byte Request = 0x02;

        /// <summary>
        ///     <para>Subcommand Response.</para>
        ///     <para>Value: 0x03</para>
        /// </summary>
        internal const byte Response = 0x03;

        /// <summary>
        ///     <para>Subcommand Stop.</para>
        ///     <para>Value: 0x04</para>
        /// </summary>
        internal const byte Stop = 0x04;

        /// <summary>
        ///     <para>Subcommand Data Ready.</para>
        ///     <para>Value: 0x05</para>
        /// </summary>
        internal const byte DataReady = 0x05;

        /// <summary>
        ///     <para>Subcommand Error.</para>
        ///     <para>Value: 0x06</para>
        /// </summary>
        internal const byte Error = 0x06;
    }
}
