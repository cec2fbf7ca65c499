/*
 * Changes the sensor's pass key. It first authenticates with the old key through an inner
 * AuthenticateProcessor, then writes the encoded new key to the Authentication characteristic and
 * reads the reply back. The read callback compares the decoded pass key with the requested one and
 * reports either the AES key or an Auth error. Errors from the inner processor are forwarded to
 * this processor's listeners.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class AuthenticateResetProcessor : EdwinProcessor<EdwinChangePassKey, bool, IAuthenticateResetListener>, IAuthenticateListener
    {
        private readonly AuthenticateProcessor _authenticateProcessor;
        private bool _result;
        private EdwinChangePassKey _request;

        public AuthenticateResetProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            // The inner processor shares this transporter, and registering this instance routes
            // its error and fail events to the handlers below.
            _authenticateProcessor = new AuthenticateProcessor(transporter);
            _authenticateProcessor.RegisterListener(this);
        }

        protected override async Task<bool> ExecuteAsync(EdwinChangePassKey request)
        {
            _request = request;
            // Reset so that a success from an earlier call cannot be returned when any step of
            // this call fails.
            _result = false;
            // If authentication with the old key fails, nothing is written and false is returned.
            if (await _authenticateProcessor.ExecuteCommandAsync(request.OldPassKey, false))
            {
                byte[] passkey = EdwinEncoder.EncodePasskey(request.NewPassKey);
                if (await Transporter.WriteToCharacteristicAsync(Characteristics.Authentication, passkey, null, this))
                {
                    await Transporter.ReadFromCharacteristicAsync(Characteristics.Authentication, OnDataReceivedAsync, this);
                }
                else
                {
                    ThrowErrorEvents(new EdwinError(EdwinErrorType.Permission));
                }
            }

            // Set by OnDataReceivedAsync while the read was awaited.
            return _result;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            EdwinSecurityData securityData = EdwinDecoder.BuildSecurityData(data);
            // A null decode gives a null pass key, so it never matches a non-null new key.
            _result = securityData?.PassKey == _request.NewPassKey;
            if (_result)
            {
                Listeners.DispatchEvents(listener => { listener.OnAuthenticateResetSuccess(securityData.AesKey); });
            }
            else
            {
                ThrowErrorEvents(new EdwinError(EdwinErrorType.Auth));
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// The inner success is handled through the awaited result in ExecuteAsync, so this
        /// callback has nothing to do.
        /// </summary>
        public void OnAuthenticateSuccess(byte[] aesKey)
        {
        }

        /// <summary>
        /// Hides the base OnError so that inner errors are re-raised to this processor's own
        /// listeners.
        /// </summary>
        new public void OnError(EdwinError error)
        {
            ThrowErrorEvents(error);
        }

        public void OnFail(System.Exception exception)
        {
            ThrowFailEvents(exception);
        }
    }
}
