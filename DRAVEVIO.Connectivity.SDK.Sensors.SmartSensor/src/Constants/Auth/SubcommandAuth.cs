namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Auth
{
    /// <summary>
    /// The low 5 bits of the HeaderAuth values.
    /// </summary>
    internal class SubcommandAuth
    {
        /// <summary>
        ///     <para>Subcommand Verify AID.</para>
        ///     <para>Value: 0x01</para>
        /// </summary>
        internal const byte VerifyAid = 0x01;

        /// <summary>
        ///     <para>Subcommand Verify Password.</para>
        ///     <para>Value: 0x02</para>
        /// </summary>
        internal const byte VerifyPassword = 0x02;

        /// <summary>
        ///     <para>Subcommand Generate AID.</para>
        ///     <para>Value: 0x03</para>
        /// </summary>
        internal const byte GenerateAid = 0x03;

        /// <summary>
        ///     <para>Subcommand Response.</para>
        ///     <para>Value: 0x04</para>
        /// </summary>
        internal const byte Response = 0x04;

        /// <summary>
        ///     <para>Subcommand Change Password.</para>
        ///     <para>Value: 0x05</para>
        /// </summary>
        internal const byte ChangePassowrd = 0x05;
    }
}
