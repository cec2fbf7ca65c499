/*
 * Wraps BluetoothTransporter calls so ECM drive code need not pass the fixed address built from
 * the service and characteristic GUIDs. Writes use its write address, and stopping uses its listen
 * address. WriteAndListenSingleNotifyAsync forwards to the core extension of the same name after
 * wrapping the caller's callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Processors.Base;
using CoreTransporterExtensions = DRAVEVIO.Connectivity.SDK.Core.Extensions.TransporterExtensions;

namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Extensions
{
    internal static class TransporterExtensions
    {
        /// <summary>
        /// Built once and shared by every transporter this class extends.
        /// </summary>
        static readonly BluetoothFullAddress EcmAddress = new BluetoothFullAddress(
            Constants.Constants.ServiceId,
            Constants.Constants.CharacteristicId);

        public static async Task<bool> WriteAsync(this BluetoothTransporter transporter, byte[] data)
        {
            return await transporter.WriteToCharacteristicAsync(EcmAddress.WriteAddress, data);
        }

        public static async Task WriteAndListenSingleNotifyAsync(this BluetoothTransporter transporter, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher, byte[] expectedCommand)
        {
            // dataReceivedCallback is not called here. The received bytes, the callback and
            // expectedCommand go to the dispatcher, and the dispatcher's bool becomes the
            // handler's result.
            await CoreTransporterExtensions.WriteAndListenSingleNotifyAsync(transporter, EcmAddress, dataToWrite,
                new OnDataReceivedHandler(async (receivedData) => { return await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback, expectedCommand); }));
        }

        public static async Task StopListenCharacteristicAsync(this BluetoothTransporter transporter)
        {
            await transporter.StopListenCharacteristicAsync(EcmAddress.ListenAddress);
        }
    }
}
