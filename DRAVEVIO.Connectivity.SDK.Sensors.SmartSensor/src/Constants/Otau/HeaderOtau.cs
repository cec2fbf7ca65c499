namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Otau
{
    /// <summary>
    /// Each value equals (Otau 0x02 &lt;&lt; 5) | SubcommandOtau. Keep both classes in step.
    /// </summary>
    internal class HeaderOtau
    {
        /// <summary>
        ///     <para>Header Init.</para>
        ///     <para>Value: 0x41</para>
        /// </summary>
        public const byte Init = 0x41;

        /// <summary>
        ///     <para>Header Ack.</para>
        ///     <para>Value: 0x42</para>
        /// </summary>
        public const byte Ack = 0x42;

        /// <summary>
        ///     <para>Header Nack.</para>
        ///     <para>Value: 0x43</para>
        /// </summary>
        public const byte Nack = 0x43;

        /// <summary>
        ///     <para>Header Data.</para>
        ///     <para>Value: 0x44</para>
        /// </summary>
        public const byte Data = 0x44;

        /// <summary>
        ///     <para>Header Verify.</para>
        ///     <para>Value: 0x45</para>
        /// </summary>
        public const byte Verify = 0x45;

        /// <summary>
        ///     <para>Header Update.</para>
        ///     <para>Value: 0x46</para>
        /// </summary>
        public const byte Update = 0x46;
    }
}
