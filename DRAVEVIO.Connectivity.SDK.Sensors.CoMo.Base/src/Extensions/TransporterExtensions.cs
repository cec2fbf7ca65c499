/*
 * Adapters that route each notification through a processor's IDataReceivedDispatcher before the
 * caller's handler sees it. Each method forwards to the transporter method of the same name and
 * wraps the callback, so the dispatcher splits the header from the payload, reports errors and
 * then calls dataReceivedCallback. The bool it returns goes back to the transporter as the
 * processed result. That value and the transporter method decide whether listening continues.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Processors.Base;

namespace DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Extensions
{
    internal static class TransporterExtensions
    {
        public static async Task WriteAndListenSingleNotifyAsync(this BluetoothTransporter transporter, BluetoothFullAddress address,
            byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher)
        {           
            await transporter.WriteAndListenSingleNotifyAsync(address, dataToWrite, async receivedData =>
            {
                // A false result, including one from a dispatcher-reported error, is passed back
                // to the transporter unchanged.
                var processed = await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback);
                return processed;
            });
        }

        public static async Task WriteAndListenNotifyUntilCompletedAsync(this BluetoothTransporter transporter,
            BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher)
        {
            await transporter.WriteAndListenNotifyUntilCompletedAsync(address, dataToWrite, async receivedData =>
            {
                var processed = await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback);
                return processed;
            });
        }

        private static readonly ILogger _logger = ConnectivityCoreSdk.Logger;
    }
}
