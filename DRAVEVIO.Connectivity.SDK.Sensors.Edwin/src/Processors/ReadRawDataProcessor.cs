/*
 * Reads the time-series characteristic repeatedly, adding each chunk to a 16384-byte collector
 * until it reports completion. Progress is reported after each incomplete chunk. The loop flag is
 * shared by ExecuteAsync, the read callback and HandlePermissionDenied, and clearing it from
 * either of the latter two ends the loop. The finished data is then dispatched and returned.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Processors
{
    internal class ReadRawDataProcessor : EdwinProcessor<object, byte[], IReadRawDataListener>
    {
        private bool _readTimeSeriesData;
        private ByteArrayCollector _rawDataCollector;
        private byte[] _result;

        public ReadRawDataProcessor(BluetoothTransporter transporter) : base(transporter)
        {
        }

        protected override async Task<byte[]> ExecuteAsync(object data)
        {
            // Needs to handle a loop of reading multiple packages until we got them all
            _readTimeSeriesData = true;
            // A fresh collector per call keeps chunks from a previous run out of this result;
            // 16384 is also the total reported with progress.
            _rawDataCollector = new ByteArrayCollector(16384);
            while (_readTimeSeriesData)
            {
                // Each pass awaits one read, whose callback may clear the flag and end the loop.
                await Transporter.ReadFromCharacteristicAsync(Characteristics.Timeseries, OnDataReceivedAsync, this);
            }
            
            Listeners.DispatchEvents(p => p.OnRawDataEnd(_result));

            return _result;
        }

        private async Task<bool> OnDataReceivedAsync(byte[] data)
        {
            _rawDataCollector.Collect(data);
            
            if (_rawDataCollector.IsComplete())
            {
                _result = _rawDataCollector.GetData();
                // Stops the while loop in ExecuteAsync after this read returns.
                _readTimeSeriesData = false;
            }
            else
            {
                // send receive progress to listener
                Listeners.DispatchEvents(p => p.OnRawDataProgress(_rawDataCollector.GetRxCount(), 16384));
            }

            return await Task.FromResult(false);
        }

        protected override bool HandlePermissionDenied()
        {
            // Quit the loop of reading when ThrowErrorEvents is called
            _readTimeSeriesData = false;
            // Clearing the flag first means the read loop exits once the denied read returns.
            return base.HandlePermissionDenied();
        }
    }
}
