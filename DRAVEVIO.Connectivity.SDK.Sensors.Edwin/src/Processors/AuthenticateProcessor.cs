/*
 * Writes a pass key to the sensor's authentication characteristic, waits, then reads the
 * characteristic back and checks that the returned pass key matches the one sent. ExecuteAsync
 * stores the key in _passKey before the read, because the read callback OnDataReceivedAsync
 * compares against it. The callback records the outcome in _result, which ExecuteAsync then
 * returns. A match hands the received AES key to every listener, while a mismatch or a permission
 * denial raises an Auth error through the base class's error events.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using System;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    /// <summary>
    /// Authenticates with Edwin using a pass key
    /// </summary>
    internal class AuthenticateProcessor : EdwinProcessor<ushort, bool, IAuthenticateListener>
    {
        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            EdwinSecurityData securityData = EdwinDecoder.BuildSecurityData(data);
            // Any difference between the received and the sent pass key leaves _result false.
            _result = securityData?.PassKey == _passKey;

            if (_result)
            {
                Listeners.DispatchEvents(p => p.OnAuthenticateSuccess(securityData.AesKey));
            }
            else
            {
                ThrowAuthError();
            }


            return Task.FromResult(false);
        }
        private bool _result;
        private ushort _passKey;

        public AuthenticateProcessor(BluetoothTransporter transporter) : base(transporter) { }

        protected override async Task<bool> ExecuteAsync(ushort passKey)
        {
            var authCh = await Transporter.FindCharacteristicAddressAsync(Characteristics.Authentication);
            // A sensor without the authentication characteristic is reported as authenticated, and
            // nothing is written.
            if (authCh == null)
            {
                return true;
            }

            _passKey = passKey;
            var data = EdwinEncoder.EncodePasskey(_passKey);
            var result = await Transporter.WriteToCharacteristicAsync(Characteristics.Authentication, data, null, this);
            if (result)
            {
                // Two seconds pass between a successful write and the read-back; a failed write
                // skips the read entirely.
                await Task.Delay(TimeSpan.FromSeconds(2));
                await Transporter.ReadFromCharacteristicAsync(Characteristics.Authentication, this.OnDataReceivedAsync, this);
            }

            // When the write fails, _result keeps whatever it already held: false on a new
            // instance, or the outcome of an earlier call on this one.
            return _result;
        }

        protected override bool HandlePermissionDenied()
        {
            ThrowAuthError();
            return true;
        }

        private void ThrowAuthError()
        {
            ThrowErrorEvents(new EdwinError(EdwinErrorType.Auth));
        }
    }
}
