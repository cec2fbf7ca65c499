using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base
{
    /// <summary>
    /// Routes an incoming payload to a handler according to its sub-command.
    /// </summary>
    internal interface IDataReceivedDispatcher
    {
        // Receives the entire payload, without the header byte. The sub-command will be captured by the implementing classes accordingly.
        Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler,
            byte expectedSubCommand);
    }
}
