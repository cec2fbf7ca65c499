namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models
{
    public class EdwinTrendCurrentRequest
    {
        public string FirmwareVersion { get; set; }

        public string DecryptionKey { get; set; }
    }
}
