namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Otau
{
    /// <summary>
    /// The low 5 bits of the HeaderOtau values. For example, 0x44 &amp; 0x1F = Data 0x04.
    /// </summary>
    internal class SubcommandOtau
    {
        /// <summary>
        ///     <para>Subcommand Init.</para>
        ///     <para>Value: 0x01</para>
        /// </summary>
        internal const byte Init = 0x01;

        /// <summary>
        ///     <para>Subcommand Ack.</para>
        ///     <para>Value: 0x02</para>
        /// </summary>
        internal const byte Ack = 0x02;

        /// <summary>
        ///     <para>Subcommand Nack.</para>
        ///     <para>Value: 0x03</para>
        /// </summary>
        internal const byte Nack = 0x03;

        /// <summary>
        ///     <para>Subcommand Data.</para>
        ///     <para>Value: 0x04</para>
        /// </summary>
        internal const byte Data = 0x04;

        /// <summary>
        ///     <para>Subcommand Verify.</para>
        ///     <para>Value: 0x05</para>
        /// </summary>
        internal const byte Verify = 0x05;

        /// <summary>
        ///     <para>Subcommand Update.</para>
        ///     <para>Value: 0x06</para>
        /// </summary>
        internal const byte Update = 0x06;
    }
}
