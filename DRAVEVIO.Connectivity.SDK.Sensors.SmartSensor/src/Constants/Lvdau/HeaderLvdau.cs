namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Lvdau
{
    /// <summary>
    /// Each value is (Lvdau 0x01 &lt;&lt; 5) | SubcommandLvdau. For example, 0x20 | 0x05 =
    /// DataReady 0x25.
    /// </summary>
    internal class HeaderLvdau
    {
        /// <summary>
        ///     <para>Header Start.</para>
        ///     <para>Value: 0x21</para>
        /// </summary>
        internal const byte Start = 0x21;

        /// <summary>
        ///     <para>Header Request.</para>
        ///     <para>Value: 0x22</para>
        /// </summary>
        internal const byte Request = 0x22;

        /// <summary>
        ///     <para>Header Response.</para>
        ///     <para>Value: 0x23</para>
        /// </summary>
        internal const byte Response = 0x23;

        /// <summary>
        ///     <para>Header Stop.</para>
        ///     <para>Value: 0x24</para>
        /// </summary>
        internal const byte Stop = 0x24;
 
        /// <summary>
        ///     <para>Header Data Ready.</para>
        ///     <para>Value: 0x25</para>
        /// </summary>
        internal const byte DataReady = 0x25;

        /// <summary>
        ///     <para>Header Error.</para>
        ///     <para>Value: 0x26</para>
        /// </summary>
        internal const byte Error = 0x26;
    }
}
