namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Auth
{
    /// <summary>
    /// Each value is (Auth 0x03 &lt;&lt; 5) | SubcommandAuth. For example, 0x60 | 0x02 = 0x62.
    /// </summary>
    internal class HeaderAuth
    {
        /// <summary>
        ///     <para>Header Verify AID.</para>
        ///     <para>Value: 0x61</para>
        /// </summary>
        internal const byte VerifyAid = 0x61;

        /// <summary>
        ///     <para>Header Verify Password.</para>
        ///     <para>Value: 0x62</para>
        /// </summary>
        internal const byte VerifyPassowrd = 0x62;

        /// <summary>
        ///     <para>Header Generate AID.</para>
        ///     <para>Value: 0x63</para>
        /// </summary>
        internal const byte GenerateAid = 0x63;

        /// <summary>
        ///     <para>Header Response.</para>
        ///     <para>Value: 0x64</para>
        /// </summary>
        internal const byte Response = 0x64;

        /// <summary>
        ///     <para>Header Change Password.</para>
        ///     <para>Value: 0x65</para>
        /// </summary>
        internal const byte ChangePassword = 0x65;
    }
}
