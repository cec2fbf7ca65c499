/*
 * Sends a command to one characteristic and waits for the reply on another, either for a single
 * notification or until the reply handler says to stop. Listening starts before the write, so an
 * early notification is not missed. The listener captures any exception and completes a
 * TaskCompletionSource. The method awaits that completion after the write, then rethrows the
 * captured exception in the caller's flow.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    static class TransporterExtensions
    {
        internal static async Task WriteAndListenSingleNotifyAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataRecievedCallback)
        {
            var isCompleted = new TaskCompletionSource<bool>();
            Exception exception = null;
            await transporter.StartListenCharacteristicAsync(address.ListenAddress, async (byte[] receivedData) =>
            {
                try
                {
                    // Listening stops before any handling, so only the first notification is
                    // processed.
                    await transporter.StopListenCharacteristicAsync(address.ListenAddress);

                    // A null payload is treated as the listener timing out.
                    if (receivedData == null)
                    {
                        throw new TimeoutException();
                    }

                    await dataRecievedCallback?.Invoke(receivedData);
                }
                catch (Exception e)
                {
					exception = e;
                }
                finally
                {
                    // Completion is set even on failure, so the awaiting caller does not hang when
                    // the callback throws.
                    isCompleted.TrySetResult(true);
                }
                return true;
            });

            await transporter.WriteToCharacteristicAsync(address.WriteAddress, dataToWrite);
            await isCompleted.Task;

            if (exception != null)
            {
                throw exception;
            }
        }

        public static async Task WriteAndListenNotifyUntilCompletedAsync(this BluetoothTransporter transporter, BluetoothFullAddress address, byte[] dataToWrite, OnDataReceivedHandler dataRecievedCallback)
        {
            var isCompleted = new TaskCompletionSource<bool>();
            Exception exception = null;
            await transporter.StartListenCharacteristicAsync(address.ListenAddress, async (byte[] receivedData) =>
            {
                bool goOn = false;
                try
                {
                    if (receivedData == null)
                    {
                        throw new TimeoutException();
                    }

                    // The callback returns true to keep listening for more notifications. False, a
                    // null payload or any exception ends the exchange.
                    goOn = await dataRecievedCallback?.Invoke(receivedData);
                }
                catch (Exception e)
                {
                    exception = e;
                }
                finally
                {
                    if (!goOn)
                    {
                        try
                        {
                            await transporter.StopListenCharacteristicAsync(address.ListenAddress);
                        }
                        catch (Exception e)
                        {
                            // A failing stop is logged rather than thrown, so completion is still
                            // signalled and any callback exception is kept.
                            LogUtils.Log(e.Message ?? "", LogLevel.Error);
                        }
                        finally
                        {
                            isCompleted.TrySetResult(true);
                        }

                    }
                }
                return true;
            });

            await transporter.WriteToCharacteristicAsync(address.WriteAddress, dataToWrite);
            await isCompleted.Task;

            if (exception != null)
            {
                throw exception;
            }
        }
    }
}
