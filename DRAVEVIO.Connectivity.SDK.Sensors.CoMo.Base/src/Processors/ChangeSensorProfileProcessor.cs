/*
 * Switches the sensor's profile by writing the profile value to the operational config address.
 * The value is sent as a one-byte write request with type 3 and subtype 0. The reply is only
 * checked for header errors; no payload is decoded. Once the awaited call finishes, listeners get
 * OnSensorProfileChanged and true is returned.
 */
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Utils;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors
{
    /// <summary>
    /// Handles the process of changing the CoMo's sensor profile
    /// </summary>
    class ChangeSensorProfileProcessor : CoMoProcessor<CoMoSensorProfile, bool, IChangeSensorProfileListener>
    {
        public ChangeSensorProfileProcessor(BluetoothTransporter transporter)
            : base(transporter)
        {
        }

        protected override async Task<bool> ExecuteAsync(CoMoSensorProfile profile)
        {
            // The enum is cast to a byte, so only values 0–255 fit. The request is header byte
            // 0x32 (end-of-transmission bit 1, type 3 shifted left by 4, write flag 0), then
            // subtype 0x00, then the profile byte.
            var changeSensorProfileRequest = CoMoRequestFactory.BuildWriteRequest((byte)profile, 3, 0);

            await Transporter.WriteAndListenSingleNotifyAsync(Addresses.OperationalConfigAddress, changeSensorProfileRequest, OnDataReceivedAsync, this);

            this.Listeners.DispatchEvents((p) => p.OnSensorProfileChanged());

            return true;            
        }

        private Task<bool> OnDataReceivedAsync(byte[] header, byte[] payload)
        {
            HandleHeaderErrors(header, 0, true);

            // Always false; this handler only validates the header.
            return Task.FromResult(false);
        }
    }
}
