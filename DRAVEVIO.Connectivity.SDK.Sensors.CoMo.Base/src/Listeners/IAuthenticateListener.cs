/*
 * Listener for CoMoCommands.Authenticate: success arrives with no data through
 * OnAuthenticateSuccess, beside members inherited from IDeviceCommandListener<CoMoError>.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners
{
    public interface IAuthenticateListener : ICoMoProcessorListener, IDeviceCommandListener<CoMoError>
    {
        void OnAuthenticateSuccess();
    }
}
