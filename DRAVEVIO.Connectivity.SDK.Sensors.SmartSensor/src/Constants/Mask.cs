namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants
{
    /// <summary>
    /// Command and Subcommand split a header byte. For example, 0x62 &amp; 0xE0 = 0x60 (command 3,
    /// Auth), and 0x62 &amp; 0x1F = 0x02.
    /// </summary>
    internal class Mask
    {
        /// <summary>
        ///     <para>Mask to identify the command.</para>
        ///     <para>Value: 0xE0</para>
        /// </summary>
        internal const byte Command = 0xE0;

        /// <summary>
        ///     <para>Mask to identify the subcommand.</para>
        ///     <para>Value: 0x1F</para>
        /// </summary>
        internal const byte Subcommand = 0x1F;

        /// <summary>
        ///      <para>Mask to identify frame types.</para>
        ///      <para>Value: 0x07</para>
        /// </summary>
        internal const short FrameType = 0x07;

        /// <summary>
        ///     <para>Mask to identify raw body frame id (sensor type).</para>
        ///     <para>Value: 0x1F</para>
        /// </summary>
        internal const short FrameId = 0x1F;
    }
}
