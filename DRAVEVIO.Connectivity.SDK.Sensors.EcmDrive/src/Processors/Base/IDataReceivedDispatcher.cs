/*
 * Contract TransporterExtensions uses to route received bytes, with the handler and expected
 * command code, returning a bool.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors.Base
{
    internal interface IDataReceivedDispatcher
    {
        Task<bool> DispatchDataReceivedAsync(byte[] data, OnDataReceivedHandler dataHandler, byte[] expectedCommand);
    }
}
