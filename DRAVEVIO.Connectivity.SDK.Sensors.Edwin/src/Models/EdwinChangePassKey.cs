/*
 * Holds an old and a new 16-bit pass key as a pair.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinChangePassKey
    {
        public ushort OldPassKey { get; set; }
        public ushort NewPassKey { get; set; }
    }
}
