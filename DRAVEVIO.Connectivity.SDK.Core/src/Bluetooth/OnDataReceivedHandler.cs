using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth
{
    /// <summary>
    /// Handles data received from a device.
    /// </summary>
    /// <param name="data">Received data.</param>
    public delegate Task<bool> OnDataReceivedHandler(byte[] data);
}
