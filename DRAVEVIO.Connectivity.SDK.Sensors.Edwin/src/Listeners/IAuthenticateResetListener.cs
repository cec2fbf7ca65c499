/*
 * Callbacks for AuthenticateReset, with separate success calls for authentication and for the
 * reset, each carrying AES key bytes.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IAuthenticateResetListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>
    {
        void OnAuthenticateSuccess(byte[] aesKey);
        void OnAuthenticateResetSuccess(byte[] aesKey);
    }
}
