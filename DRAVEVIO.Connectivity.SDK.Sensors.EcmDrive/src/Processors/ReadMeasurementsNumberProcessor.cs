/*
 * Asks the drive how many records exist from a given timestamp. ExecuteAsync sends the search
 * request and awaits a single validated notification. The handler decodes the count into a field,
 * tells listeners, and ExecuteAsync then returns that field. ReadMeasurementsProcessor runs this
 * processor before each pass and again after a session timeout.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors
{
    internal class ReadMeasurementsNumberProcessor : EcmDriveProcessor<uint, int, IReadMeasurementsNumberListener>
    {
        /// <summary>
        /// This field is not reset at the start of a run, so it keeps the previous count until the
        /// handler overwrites it.
        /// </summary>
        private int _recordsCount;

        public ReadMeasurementsNumberProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<int> ExecuteAsync(uint timestamp)
        {
            var data = EcmDriveRequestFactory.BuildSearchDataRecordsRequest(timestamp);

            await Transporter.WriteAndListenSingleNotifyAsync(
                        data,
                        OnDataReceivedAsync,
                        this,
                        CommandsConstants.ReadMeasurementsNumberCommand);

            return _recordsCount;
        }

        private async Task<bool> OnDataReceivedAsync(byte[] data)
        {
            this._recordsCount = EcmDriveDecoder.DecodeRecordsCount(data);

            // ReadMeasurementsProcessor registers itself here, but it takes the count from the
            // return value instead.
            this.Listeners.DispatchEvents(p => p.OnMeasurementsNumberRead(this._recordsCount));

            return await Task.FromResult(false);
        }
    }
}
