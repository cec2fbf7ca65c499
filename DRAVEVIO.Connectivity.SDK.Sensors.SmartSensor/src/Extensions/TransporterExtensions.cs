/*
 * Binds the generic Bluetooth transporter to the sensor's fixed service and characteristics, so
 * callers can write, listen and stop listening without passing addresses. Writes go to the write
 * characteristic. Both listening variants send each notification through the dispatcher, together
 * with the caller's callback and the sub-command the reply must match. Stopping targets the listen
 * characteristic.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Extensions;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Constants;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Base;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Extensions
{
    internal static class TransporterExtensions
    {
        /// <summary>
        /// Built once from the service, write and notify identifiers, and shared by every method
        /// here, so all traffic from this class goes to the same characteristics.
        /// </summary>
        private static readonly BluetoothFullAddress SmartSensorAddress = new BluetoothFullAddress(
           Constants.Constants.ServiceIdAlpwise,
           Constants.Constants.CharacteristicIdWrite,
           Constants.Constants.CharacteristicIdNotify);

        public async static Task<bool> WriteAsync(this BluetoothTransporter transporter, byte[] data)
        {
            return await transporter.WriteToCharacteristicAsync(SmartSensorAddress.WriteAddress, data);
        }

        /// <summary>
        /// The transporter never sees the caller's handler: each received payload is awaited
        /// through the dispatcher, which gets the callback and the expected sub-command so that it
        /// can decide what reaches the caller.
        /// </summary>
        public async static Task WriteAndListenSingleNotifyAsync(this BluetoothTransporter transporter, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher, byte expectedSubCommand)
        {
            await transporter.WriteAndListenSingleNotifyAsync(SmartSensorAddress, dataToWrite,
                async (receivedData) => await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback, expectedSubCommand));
        }

        public async static Task WriteAndListenNotifyUntilCompletedAsync(this BluetoothTransporter transporter, byte[] dataToWrite, OnDataReceivedHandler dataReceivedCallback, IDataReceivedDispatcher dispatcher, byte expectedSubCommand)
        {
            await transporter.WriteAndListenNotifyUntilCompletedAsync(SmartSensorAddress, dataToWrite,
                async (receivedData) => await dispatcher.DispatchDataReceivedAsync(receivedData, dataReceivedCallback, expectedSubCommand));
        }

        public async static Task StopListenCharacteristicAsync(this BluetoothTransporter transporter)
        { 
            await transporter.StopListenCharacteristicAsync(SmartSensorAddress.ListenAddress);
        }
    }
}
