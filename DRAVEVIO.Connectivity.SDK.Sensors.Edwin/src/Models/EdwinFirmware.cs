/*
 * Carries the raw bytes of a firmware image as one array.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinFirmware
    {
        public byte[] FileContent { get; set; }
    }
}
