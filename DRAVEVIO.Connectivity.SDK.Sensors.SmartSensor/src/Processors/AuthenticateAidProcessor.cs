using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants.Auth;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    /// <summary>
    /// Authenticates with the AID the sensor generated at an earlier PIN authentication; the AID
    /// comes in as the Base64 text that OnAidGenerated gave.
    /// </summary>
    internal class AuthenticateAidProcessor
        : AuthProcessor<string, bool, IAuthenticateAidListener>
    {
        private bool _success;

        public AuthenticateAidProcessor(BluetoothTransporter transporter)
            : base(transporter)
        { }

        protected override async Task<bool> ExecuteAsync(string aid)
        {
            byte[] sendData = SmartSensorRequestFactory.BuildVerifyAid(aid == null ? null : Convert.FromBase64String(aid));
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 4);

            return _success;
        }

        private Task<bool> OnReadyAsync(byte[] data)
        {
            // A refused AID is reported by HandleInvalidData before this handler runs.
            if (SmartSensorDecoder.DecodeAuthReason(data[0]) == ResponseAuth.AckReasonSuccess)
            {
                _success = true;
                DispatchSuccess();
            }

            return Task.FromResult(false);
        }

        protected override void DispatchSuccess()
        {
            Listeners.DispatchEvents(p => p.OnAuthenticateAidSuccess());
        }
    }
}
