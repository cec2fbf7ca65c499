/*
 * Changes the device password by sending a stop frame, then a change-password frame built from the
 * old and new values, and handling the single notification that follows. The notification content
 * is never examined. A new password of zero ends in success with a null AID; any other value makes
 * the base class generate a new AID.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    internal class AuthenticateResetProcessor
        : AuthProcessor<AuthenticateResetRequest, bool, IAuthenticateResetListener>
    {
        private AuthenticateResetRequest _request;

        public AuthenticateResetProcessor(BluetoothTransporter transporter)
            : base(transporter)
        { }

        protected override async Task<bool> ExecuteAsync(AuthenticateResetRequest request)
        {
            // Kept in a field because OnOperationEndAsync needs the new password to choose its
            // branch.
            _request = request;
            byte[] sendData = SmartSensorRequestFactory.BuildAuthChangePassword(request.OldPassword, request.NewPassword);
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnOperationEndAsync, this, 4);

            // Only means the request was sent; success is dispatched later from
            // OnOperationEndAsync.
            return true;
        }

        private async Task<bool> OnOperationEndAsync(byte[] data)
        {
            // The data argument is ignored, so only the requested new password decides the
            // outcome.
            if (_request.NewPassword == 0)
            {
                DispatchGeneratedAid(null);
                DispatchSuccess();
            }
            else
            {
                await GenerateNewAidAsync();
            }            

            return false;
        }

        protected override void DispatchSuccess()
        {
            Listeners.DispatchEvents(p => p.OnAuthenticateResetSuccess());
        }
    }

}
