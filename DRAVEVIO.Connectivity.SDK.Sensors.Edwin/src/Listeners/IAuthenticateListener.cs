/*
 * Callback for Authenticate: success passes an AES key as bytes, and failures arrive through the
 * EdwinError command listener.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners
{
    public interface IAuthenticateListener : IEdwinProcessorListener, IDeviceCommandListener<EdwinError>
    {
        void OnAuthenticateSuccess(byte[] aesKey);
    }
}
