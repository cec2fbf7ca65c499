/*
 * Downloads stored trend measurements by reading the historical-data characteristic in a loop
 * until a stop condition is met, then dispatches and returns every collected trend. Each read
 * delivers a batch that OnDataReceivedAsync splits into 32-byte records. Each record is decoded
 * with the request's firmware version, filtered against the request and stored by index in
 * _trendsDict. Reading stops on a repeated batch index, an all-0xFF record, a record at or below
 * LastMeasurementId, or a permission denial. A read-not-permitted exception also ends the loop
 * without an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Utils;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadTrendProcessor : EdwinProcessor<EdwinTrendRequest, List<EdwinTrend>, IReadTrendListener>
    {
        private const int MinimumMeasurementTimestamp = 946684800; /* seconds since epoch from 01/01/2000 00:00:00 UTC */

        private readonly ReadFirmwareRevisionProcessor _readFirmwareProcessor;
        /// <summary>
        /// Keyed by measurement index, so a record delivered twice is stored once.
        /// </summary>
        private readonly IDictionary<uint, EdwinTrend> _trendsDict;

        /// <summary>
        /// Loop flag for ExecuteAsync; StopReading and HandlePermissionDenied clear it.
        /// </summary>
        private bool _readHistoricalData;
        /// <summary>
        /// Batch index from the previous read, used to detect a batch the device sends again.
        /// </summary>
        private long _previousBatchIdx;
        private EdwinTrendRequest _request;

        public ReadTrendProcessor(BluetoothTransporter transporter) : base(transporter)
        {
            _trendsDict = new Dictionary<uint, EdwinTrend>();
            _readFirmwareProcessor = new ReadFirmwareRevisionProcessor(transporter);
        }

        protected override async Task<List<EdwinTrend>> ExecuteAsync(EdwinTrendRequest request)
        {
            _request = request;

            // Records cannot be decoded without a firmware version. When the caller gave none, it
            // is read from the device and written back into the caller's request object.
            if (request.FirmwareVersion == null)
            {
                request.FirmwareVersion = await _readFirmwareProcessor.ExecuteCommandAsync();

                if (request.FirmwareVersion == null)
                {
                    ThrowErrorEvents(new EdwinError(EdwinErrorType.FirmwareCouldNotBeRead));
                }
            }

            try
            {
                _readHistoricalData = true;

                while (_readHistoricalData)
                {
                    await Transporter.ReadFromCharacteristicAsync(Characteristics.HistoricalData, OnDataReceivedAsync, this);
                }
            }
            catch (Exception e)
            {
                // Only errors that the platform services judge as read-not-permitted end the loop
                // normally. Any other exception is rethrown, and no trends are dispatched.
                if (!ConnectivityCoreSdk.PlatformServices.IsReadNotPermittedException(e))
                {
                    throw;
                }
            }
            var trends = _trendsDict.Values.ToList();

            Listeners.DispatchEvents(p =>
            {
                p.OnTrendEnd(trends);
            });

            return trends;
        }

        /// <summary>
        /// Clears the loop flag so the while loop in ExecuteAsync ends after the current read.
        /// </summary>
        protected override bool HandlePermissionDenied()
        {
            _readHistoricalData = false;
            return true;
        }

        private Task<bool> OnDataReceivedAsync(byte[] data)
        {
            if (IsDuplicatedBatch(data))
            {
                return Task.FromResult(false);
            }

            // Integer division drops a trailing partial record: a 100-byte batch gives 3 records,
            // at offsets 0, 32 and 64.
            var numOfMeasurements = data.Length / 32;
            var noEmptyMeasurements = true;

            // Records are walked from the last one in the batch back to the first; for 3 records
            // the order is offsets 64, 32, 0.
            for (var i = numOfMeasurements - 1; i >= 0; i--)
            {
                var measurementRaw = data.Skip(32 * i).Take(32).ToArray();
                // An all-0xFF record marks an empty slot. It is skipped, the other records in the
                // batch are still processed, and reading stops once the batch is done.
                var emptyMeasurement = measurementRaw.All(p => p == 0xFF);

                if (emptyMeasurement)
                {
                    noEmptyMeasurements = false;
                    continue;
                }

                var measurement = EdwinDecoder.BuildMeasurement(measurementRaw, _request.FirmwareVersion);

                // A record at or below LastMeasurementId stops reading and skips the remaining
                // lower-offset records of this batch.
                if (IsMeasurementOlderThenRequested(measurement))
                {
                    return Task.FromResult(false);
                }

                if (!IsMeasurementValid(measurement))
                {
                    continue;
                }

                // IsMeasurementValid has already rejected any index present in the dictionary, so
                // Add never meets a duplicate key here.
                _trendsDict.Add(measurement.Idx, measurement);

                Listeners.DispatchEvents(p =>
                {
                    p.OnTrendProgress(measurement, _trendsDict.Count);
                });
            }

            if (!noEmptyMeasurements)
            {
                StopReading();
            }

            return Task.FromResult(false);
        }

        private bool IsDuplicatedBatch(byte[] data)
        {
            // Bytes 4 and 5 of the batch hold its index, read as a UInt16 in the machine's byte
            // order.
            var batchIdx = BitConverter.ToUInt16(data.Skip(4).Take(2).ToArray(), 0);

            // The same index as the previous read means the device returned the same batch again,
            // so the batch is ignored and reading stops.
            if (_previousBatchIdx == batchIdx)
            {
                StopReading();
                return true;
            }

            _previousBatchIdx = batchIdx;

            return false;
        }

        private bool IsMeasurementOlderThenRequested(EdwinTrend measurement)
        {
            if (measurement.Idx <= _request.LastMeasurementId)
            {
                StopReading();
                return true;
            }

            return false;
        }

        private bool IsMeasurementValid(EdwinTrend measurement)
        {
            // Records that fail here are skipped without stopping the read. This happens for a
            // repeated index, or a timestamp not newer than LastMeasurementTimestamp, not after
            // MinimumMeasurementTimestamp, or later than CurrentTimestamp.
            return !_trendsDict.ContainsKey(measurement.Idx)
                && measurement.Timestamp > _request.LastMeasurementTimestamp
                && measurement.Timestamp > MinimumMeasurementTimestamp
                && measurement.Timestamp <= _request.CurrentTimestamp;
        }

        private void StopReading()
        {
            _readHistoricalData = false;
        }
    }
}
