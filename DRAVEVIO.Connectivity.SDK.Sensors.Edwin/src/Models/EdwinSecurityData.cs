/*
 * Pairs a 16-bit pass key with an AES key byte array.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinSecurityData
    {
        public ushort PassKey { get; set; }

        public byte[] AesKey { get; set; }
    }
}
