/*
 * Authenticates with the sensor. The given passkey, or a built-in default when none is given, is
 * encoded into a request and written to the authenticate address. OnDataReceivedAsync decodes the
 * single reply into _passkeyResponse, and ExecuteAsync reads that field after the awaited
 * transport call. Listeners are notified only when the reply marks success.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Handles the authentication process
    /// </summary>
    class AuthenticateProcessor : CoMoProcessor<String, Boolean, IAuthenticateListener>
    {
        private const String DefaultDevPasskey = "<DEFAULT_DEV_PASSKEY>";
        /// <summary>
        /// Written by OnDataReceivedAsync and read by ExecuteAsync; it is never reset, so it keeps
        /// the last decoded reply between calls.
        /// </summary>
        private CoMoPasskey _passkeyResponse;

        public AuthenticateProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        override protected async Task<Boolean> ExecuteAsync(String passkey)
        {
            // Null and empty both fall back to the default passkey.
            if (String.IsNullOrEmpty(passkey))
            {
                passkey = DefaultDevPasskey;
            }
            Byte[] passkeyRequest = CoMoRequestFactory.BuildAuthenticateRequest(passkey);

            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.AuthenticateAddress, passkeyRequest, OnDataReceivedAsync, this);

            // Only a reply byte of exactly 1 counts as success; 0 or 2, for example, return false
            // with no event.
            var returnVal = _passkeyResponse.SensorReply == 1;
            if (returnVal)
            {
                Listeners.DispatchEvents((p) => p.OnAuthenticateSuccess());
            }
            return returnVal;
        }

        private Task<Boolean> OnDataReceivedAsync(Byte[] header, Byte[] payload)
        {
            // The header is checked before the payload is decoded into the response fields.
            HandleHeaderErrors(header, 0, true);
            _passkeyResponse = CoMoDecoder.GetAuthenticationResult(payload);
            // Always false; ExecuteAsync takes its result from the decoded field, not from this
            // value.
            return Task.FromResult(false);
        }

    }
}
