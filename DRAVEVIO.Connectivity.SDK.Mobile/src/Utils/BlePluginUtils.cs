/*
 * Awaits Plugin.BLE tasks and rethrows failures whose message contains "disconnected" as
 * DeviceConnectionException, keeping the original as inner exception.
 */
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Mobile.Utils
{
    /// <summary>
    /// Provides utility methods to invoke asynchronous methods of Bluetooth plugin 
    /// </summary>
    static class BlePluginUtils
    {
        #region Members
        
        private const string DisconnectedKeyword = "disconnected";

        #endregion

        #region Internal Methods

        internal static async Task<T> InvokePluginTaskAsync<T>(this Task<T> task)
        {
            try
            {
                return await task;

            }catch(Exception ex)
            {
                // Case-sensitive match on the message text; a null message counts as no match and
                // the original exception is rethrown.
                if(ex.Message?.Contains(DisconnectedKeyword) ?? false)
                    throw new DeviceConnectionException(ex.Message, ex);

                throw ex;
            }
        }

        internal static async Task InvokePluginTaskAsync(this Task task)
        {
            // Adapts a plain Task to the generic overload by awaiting it inside Task.Run and
            // returning a discarded true, so both overloads share one error translation.
            await InvokePluginTaskAsync(
                Task.Run(async () =>
                {
                    await task;
                    return true;
                }));
        }

        #endregion
    }
}
