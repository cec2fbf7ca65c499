/*
 * Downloads every record from a start timestamp. A nested count processor first reports how many
 * records remain. Each record is then fetched with two requests whose 28-byte payloads fill a
 * 56-byte collector before decoding. A zero status in a reply marks a session timeout, and reading
 * restarts with a fresh count from the last collected timestamp. A TaskCompletionSource, completed
 * by the chain or by OnFail and OnError, gates the final result.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Communication;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors
{
    internal class ReadMeasurementsProcessor : EcmDriveProcessor<uint, EcmDriveMeasurementsResponse, IReadMeasurementsListener>, IReadMeasurementsNumberListener
    {
        /// <summary>
        /// Two requests per record, each giving 28 bytes, fill the 56-byte collector.
        /// </summary>
        private const int SequenceNo = 2;
        private readonly ReadMeasurementsNumberProcessor _readMeasurementsNumberProcessor;
        private readonly List<EcmDriveRecord> _records;
        private readonly EcmDriveMeasurementsResponse _result;
        /// <summary>
        /// The source is created once in the constructor, and TrySetResult ignores every completion
        /// after the first.
        /// </summary>
        private readonly TaskCompletionSource<bool> _isCompleted;

        private ByteArrayCollector _packetCollector;
        private bool _sessionTimeout;
        private uint _startTimestamp;

        /// <summary>
        /// This stays at -1 until the first count arrives and is reported as Total.
        /// </summary>
        private int _recordsCount = -1;

        public ReadMeasurementsProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _readMeasurementsNumberProcessor = new ReadMeasurementsNumberProcessor(transporter);
            _records = new List<EcmDriveRecord>();
            _result = new EcmDriveMeasurementsResponse();
            _isCompleted = new TaskCompletionSource<bool>();

            _readMeasurementsNumberProcessor.RegisterListener(this);
        }

        protected override async Task<EcmDriveMeasurementsResponse> ExecuteAsync(uint timestamp)
        {
            this._startTimestamp = timestamp;
            await this.ReadMeasurementNumberAsync(timestamp);
            // The chain above normally completes the source before returning. OnFail and OnError
            // also complete it, with false.
            await this._isCompleted.Task;

            // Records refers to the working list itself, so the response and the processor share
            // it.
            this._result.Records = this._records;

            this.Listeners.DispatchEvents(p => p.OnResult(this._result));

            return this._result;
        }

        private async Task ReadMeasurementNumberAsync(uint timestamp = 0)
        {
            if (timestamp == 0)
            {
                // Zero means resume. The last collected record's timestamp becomes the new search
                // start, or the requested start if nothing has been collected yet.
                timestamp = _records.LastOrDefault()?.Timestamp ?? this._startTimestamp;
            }

            var count = await this._readMeasurementsNumberProcessor.ExecuteCommandAsync(timestamp);
            // A count of zero or less means nothing remains, and the read ends successfully.
            if (count > 0)
            {
                await this.ReadMeasurementsAsync(count);
            }
            else
            {
                this._isCompleted.TrySetResult(true);
            }
        }

        private async Task ReadMeasurementsAsync(int recordsCount)
        {
            // Total is recomputed as the remaining count plus records already held. For example, 4
            // collected plus a resumed count of 6 gives a Total of 10.
            DispatchProgress(recordsCount);

            // Numbering restarts at 1 on every pass, including a resumed one.
            for (int recordNo = 1; recordNo <= recordsCount; recordNo++)
            {
                // Each record gets a fresh collector, so the first half of a record cut off by a
                // timeout is dropped.
                this._packetCollector = new ByteArrayCollector(56);

                for (int sequence = 0; sequence < SequenceNo; sequence++)
                {
                    var data = EcmDriveRequestFactory.BuildRetrieveDataRecordsRequest(recordNo, sequence);

                    await Transporter.WriteAndListenSingleNotifyAsync(
                        data,
                        OnDataReceivedAsync,
                        this,
                        CommandsConstants.ReadMeasurementsCommand);

                    // The handler sets this flag. It is cleared before resuming, and the return
                    // stops this pass, because the resumed pass completes the source itself.
                    if (this._sessionTimeout)
                    {
                        this._sessionTimeout = false;
                        // Calling with no argument means timestamp 0, which selects the resume
                        // start.
                        await this.ReadMeasurementNumberAsync();

                        return;
                    }
                }
            }

            this._isCompleted.TrySetResult(true);
        }

        private async Task<bool> OnDataReceivedAsync(byte[] data)
        {
            // The status is four ASCII characters starting at offset 5. Zero marks a timeout, and
            // that reply's payload is ignored.
            var status = ByteASCIIUtils.AsciiToByte(data.Skip(5).Take(4).ToArray());

            if (status == 0)
            {
                this._sessionTimeout = true;

                return await Task.FromResult(false);
            }

            // Bytes 11 to 38 of the reply hold this request's 28-byte share of the record.
            var packetPayload = data
                .Skip(11)
                .Take(28)
                .ToArray();

            this._packetCollector.Collect(packetPayload);

            // A record is decoded only once both halves have arrived, and progress is sent once
            // per record.
            if (this._packetCollector.IsComplete())
            {
                this._records.Add(EcmDriveDecoder.DecodeRecord(this._packetCollector.GetData()));

                DispatchProgress();
            }

            return await Task.FromResult(false);
        }

        /// <summary>
        /// The default of -1 leaves Total unchanged, so per-record calls only update Current.
        /// </summary>
        private void DispatchProgress(int recordsCount = -1)
        {
            if (recordsCount > 0)
            {
                this._recordsCount = recordsCount + this._records.Count;
            }

            Listeners.DispatchEvents(p => p.OnEvent(
                EcmDriveRetrieveDataRecordsEvents.RetrieveRecordsProgressEvent,
                new EcmDriveRecordsProgress
                {
                    Current = _records.Count,
                    Total = _recordsCount
                }));
        }

        /// <summary>
        /// This is left empty because the count is taken from ExecuteCommandAsync's return value.
        /// </summary>
        void IReadMeasurementsNumberListener.OnMeasurementsNumberRead(int recordsCount)
        {
        }

        /// <summary>
        /// Completing with false releases ExecuteAsync, which still dispatches OnResult with the
        /// records collected so far.
        /// </summary>
        public void OnFail(Exception exception)
        {
            base.ThrowFailEvents(exception);
            _isCompleted.TrySetResult(false);
        }

        public void OnError(EcmError error)
        {
            base.ThrowErrorEvents(error);
            _isCompleted.TrySetResult(false);
        }
    }
}
