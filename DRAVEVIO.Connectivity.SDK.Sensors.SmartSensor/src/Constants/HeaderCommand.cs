namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants
{
    /// <summary>
    /// The command number sits in the top 3 bits of a header byte, so header = command &lt;&lt; 5 |
    /// subcommand. For example, Otau 2 gives 0x40, and with subcommand Init 1 that makes 0x41.
    /// </summary>
    internal class HeaderCommand
    {
        /// <summary>
        ///     <para>Header for commands related to LVDAU.</para>
        ///     <para>Value: 0x01</para>
        /// </summary>
        internal const byte Lvdau = 0x01;

        /// <summary>
        ///     <para>Header for commands related to OTAU.</para>
        ///     <para>Value: 0x02</para>
        /// </summary>
        internal const byte Otau = 0x02;

        /// <summary>
        ///     <para>Header for commands related to authentication.</para>
        ///     <para>Value: 0x03</para>
        /// </summary>
        internal const byte Auth = 0x03;

        /// <summary>
        ///     <para>Header for commands related to maintenance.</para>
        ///     <para>Value: 0x04</para>
        /// </summary>
        internal const byte Maintenance = 0x04;
    }
}
