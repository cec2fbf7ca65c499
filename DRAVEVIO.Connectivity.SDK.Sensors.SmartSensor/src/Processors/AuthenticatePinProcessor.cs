/*
 * Verifies a PIN on the device by sending a stop frame, then a password-verify frame, and handling
 * the single notification that follows. On a success reason, the bytes after the first response
 * byte are dispatched as the AID. On any other reason, a zero PIN still ends in success with no
 * AID, while a nonzero PIN leads to the base class generating a new AID.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Utils;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors
{
    internal class AuthenticatePinProcessor
        : AuthProcessor<short, bool, IAuthenticatePinListener>
    {
        private short _pin;

        public AuthenticatePinProcessor(BluetoothTransporter transporter)
            : base(transporter)
        { }

        protected override async Task<bool> ExecuteAsync(short pin = 0)
        {
            // Kept in a field because OnReadyAsync needs the PIN to choose its failure branch.
            _pin = pin;
            byte[] sendData = SmartSensorRequestFactory.BuildAuthVerifyPassword(pin);
            await Transporter.WriteAsync(SmartSensorRequestFactory.BuildStop());
            await Transporter.WriteAndListenSingleNotifyAsync(sendData, OnReadyAsync, this, 4);

            // Only means the request was sent; the real outcome is dispatched later from
            // OnReadyAsync.
            return true;
        }

        private async Task<bool> OnReadyAsync(byte[] data)
        {
            // The first notification byte carries the reason code; for example, a success response
            // of five bytes yields a four-byte AID.
            if (SmartSensorDecoder.DecodeAuthReason(data[0]) == Constants.Auth.ResponseAuth.AckReasonSuccess)
            {
                DispatchGeneratedAid(data.Skip(1).ToArray());
                DispatchSuccess();
            }
            else
            {
                // A zero PIN is treated as success with a null AID instead of generating one.
                if (_pin == 0)
                {
                    DispatchGeneratedAid(null);
                    DispatchSuccess();
                }
                else
                {
                    await GenerateNewAidAsync();
                }
            }

            return false;
        }

        protected override void DispatchSuccess()
        {
            Listeners.DispatchEvents(p => p.OnAuthenticatePinSuccess());
        }
    }
}
