/*
 * Reads a drive's nameplate over Bluetooth by sending four segment requests in turn, each awaited
 * until its single reply notification has been handled. Each reply adds 32 bytes to one shared
 * 128-byte collector. Once the collector reports that it is complete, the bytes are decoded,
 * listeners are notified, and the stored nameplate is what ExecuteAsync returns.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors
{
    /// <summary>
    /// Processor responsible for processing read nameplate requests/responses
    /// </summary>
    internal class ReadNameplateProcessor : EcmDriveProcessor<object, EcmDriveNameplate, IReadNameplateListener>
    {
        private const int IndexesNumber = 3;

        private readonly ByteArrayCollector _collector;

        private EcmDriveNameplate _nameplate;

        public ReadNameplateProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            // 128 is four replies of 32 bytes, which is exactly the number of bytes
            // DecodeNameplate reads.
            _collector = new ByteArrayCollector(128);
        }

        protected override async Task<EcmDriveNameplate> ExecuteAsync(object unused)
        {
            // With IndexesNumber equal to 3, the condition i <= 3 sends four requests, for segment
            // indexes 0 to 3.
            for (var i = 0; i <= IndexesNumber; i++)
            {
                var request = EcmDriveRequestFactory.BuildReadNameplateRequest(i);

                await Transporter.WriteAndListenSingleNotifyAsync(request, OnDataReceivedAsync, this, CommandsConstants.ReadNameplateCommand);
            }            

            // This is null, or whatever an earlier run on this instance decoded, unless a
            // completed collection has been decoded.
            return _nameplate;
        }

        private async Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // Drops the five-byte reply header and the two-character segment index, then keeps the
            // 32 payload characters that follow.
            _collector.Collect(data.Skip(7).Take(32).ToArray());

            if (_collector.IsComplete())
            {
                _nameplate = EcmDriveDecoder.DecodeNameplate(_collector.GetData());

                Listeners.DispatchEvents(listener => listener.OnNameplateRead(_nameplate));
            }

            return await Task.FromResult(false);
        }
    }
}
