namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants
{
    class HeaderParameters
    {
        internal const byte Write = 0x00;
        internal const byte Read = 0x01;
        internal const byte NotEot = 0x00;
        internal const byte Eot = 0x01;
    }

    /// <summary>
    /// The two-bit sequence number of the header: packets count 0 to 3, then start again at 0.
    /// </summary>
    class CoMoSequenceNumber
    {
        internal const int Number0 = 0;
        internal const int MaxNumber = 4;
    }

    class SensorParameters
    {
        /// <summary>
        /// HeaderSize and MetaSize together are subtracted from the MTU to size each outgoing
        /// packet.
        /// </summary>
        internal const int HeaderSize = 2;
        internal const int MetaSize = 3;
        internal const int ChecksumSize = 2;
        internal const int TagConfigSize = 31;
        internal const int TimeIndexSize = 3;
    }
}
