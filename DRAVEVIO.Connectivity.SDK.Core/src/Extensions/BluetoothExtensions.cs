/*
 * Runs Bluetooth LE device, service and characteristic calls on the main thread, one at a time,
 * each under a timeout. It also wraps characteristic value handlers with an inactivity watchdog.
 * Every safe call goes through InvokeThreadSafe, which marshals to the main thread, takes the
 * shared single-slot semaphore and races the call against its timeout. Wrapped handlers live in
 * two static dictionaries keyed by the caller's original handler, and RemoveValueUpdatedSafe uses
 * them to find what was actually subscribed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;

using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    static class BluetoothExtensions
    {
        /// <summary>
        /// Applies only to starting and stopping updates. Everything else uses the 40 second
        /// Timeout, which is also the watchdog period for value handlers.
        /// </summary>
        static readonly TimeSpan ShortTimeout = TimeSpan.FromSeconds(10);
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(40);

        /// <summary>
        /// This is read once, when the class is first used, so the SDK's platform services must
        /// already be set by then.
        /// </summary>
        static IPlatformServices _platformServices = ConnectivityCoreSdk.PlatformServices;

        /// <summary>
        /// With an initial count of 1, at most one wrapped Bluetooth operation runs at a time,
        /// across all devices.
        /// </summary>
        static readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        //
        // Thread safe wrappers
        //

        public static async Task<IBleService> GetServiceSafeAsync(this IBleDevice device, Guid id)
            => await InvokeThreadSafe(async () =>
            {
                // The token cancels the device call after 40 seconds, matching the outer
                // WithTimeout applied by InvokeThreadSafe.
                var cts = new CancellationTokenSource(Timeout);
                return await device.GetServiceAsync(id, cts.Token);
            });

        public static async Task<IList<IBleService>> GetServicesSafeAsync(this IBleDevice device)
            => await InvokeThreadSafe(async () =>
            {
                var cts = new CancellationTokenSource(Timeout);
                return await device.GetServicesAsync(cts.Token);
            });

        public static async Task<IBleCharacteristic> GetCharacteristicSafeAsync(this IBleService service, Guid id)
            => await InvokeThreadSafe(async () => await service.GetCharacteristicAsync(id));

        public static async Task<IEnumerable<IBleCharacteristic>> GetCharacteristicsSafeAsync(this IBleService service)
            => await InvokeThreadSafe(async () => await service.GetCharacteristicsAsync());

        public static async Task<byte[]> ReadSafeAsync(this IBleCharacteristic characteristic)
            => await InvokeThreadSafe(async () => await characteristic.ReadAsync());

        public static async Task<bool> WriteSafeAsync(this IBleCharacteristic characteristic, byte[] data)
            => await InvokeThreadSafe(async () =>
                {
                    var cts = new CancellationTokenSource(Timeout);
                    return await characteristic.WriteAsync(data);
                }); 
        
        //
        // Some IOS devices freeze for a while if StartUpdatesAsync/StopUpdatesAsync is trying to
        // be called within milliseconds after another one is called on another characteristic of the same device,
        // therefore we limit to a maximum timeout of 10s.
        //
        public static async Task StartUpdatesSafeAsync(this IBleCharacteristic characteristic)
            => await InvokeThreadSafe(async () => 
            {
                await characteristic.StartUpdatesAsync();
            }, ShortTimeout);

        public static async Task StopUpdatesSafeAsync(this IBleCharacteristic characteristic)
            => await InvokeThreadSafe(async () => 
            {
                await characteristic.StopUpdatesAsync();
            }, ShortTimeout);

        //
        // Value updated wrappers
        //
        public static void AddValueUpdatedSafe(this IBleCharacteristic characteristic, EventHandler<BleCharacteristicUpdatedEventArgs> valueUpdated)
        {
            // IOS keeps modifying the characteristics getting broken Handlers,
            // a periodic task keeps checking for the ticks of these events, 
            // stonping the handler if message has not been received in time  
            var timeOutTask = new PeriodicTask(Timeout, () =>
            {
                // This fires when no non-null value arrived within Timeout. The watchdog removes
                // itself first, then calls the subscribed wrapper with null args, so the caller's
                // handler sees e == null as the timeout signal.
                StopEventTimeOutTask(valueUpdated);

                // Send null to signal the timeout
                _eventList[valueUpdated](characteristic, null);
            });

            // Keep track of the tasks
            _eventTimeOutTasks.Add(valueUpdated, timeOutTask);

            // Add handler
            characteristic.ValueUpdated += _eventList[valueUpdated] = (s, e) =>
            {
                // Only real values reset the watchdog; the null sent on timeout passes through
                // without restarting it.
                if (e != null)
                {
                    timeOutTask.Restart();
                }

                valueUpdated(s, e);
            };

            timeOutTask.Start();
        }

        /// <summary>
        /// The caller's handler was never attached to the event itself, so this stops the watchdog
        /// and unsubscribes the stored wrapper instead. A handler that was never added leaves
        /// everything unchanged.
        /// </summary>
        public static void RemoveValueUpdatedSafe(this IBleCharacteristic characteristic, EventHandler<BleCharacteristicUpdatedEventArgs> valueUpdated)
        {
            StopEventTimeOutTask(valueUpdated);

            if (_eventList.ContainsKey(valueUpdated))
            {
                characteristic.ValueUpdated -= _eventList[valueUpdated];
            }
        }

        static void StopEventTimeOutTask(EventHandler<BleCharacteristicUpdatedEventArgs> valueUpdated)
        {
            if (_eventTimeOutTasks.ContainsKey(valueUpdated))
            {
                _eventTimeOutTasks[valueUpdated].Stop();
                _eventTimeOutTasks.Remove(valueUpdated);
            }
        }

        /// <summary>
        /// Both maps are keyed by the original handler alone, so one handler has one watchdog and
        /// one wrapper across all characteristics. Adding the same handler again before removal or
        /// timeout makes Dictionary.Add throw.
        /// </summary>
        static readonly Dictionary<object, PeriodicTask> _eventTimeOutTasks = new Dictionary<object, PeriodicTask>();
        static readonly Dictionary<object, EventHandler<BleCharacteristicUpdatedEventArgs>> _eventList = new Dictionary<object, EventHandler<BleCharacteristicUpdatedEventArgs>>();
        //
        // Private method to wrap calls to iBleDevice on main thread 
        // and avoid re-entrancy issues with some devices (like Xamarin/Android)
        //
        static async Task<T> InvokeThreadSafe<T>(Func<Task<T>> func, TimeSpan? timeout = null, 
            [CallerMemberName] string callerMethod = "")
        {
            return await _platformServices.InvokeOnMainThreadAsync(async () =>
            {
                try
                {
                    // With no timeout given, the 40 second Timeout applies; starting and stopping
                    // updates pass ShortTimeout instead.
                    if (!timeout.HasValue)
                    {
                        timeout = Timeout;
                    }

                    // The semaphore is taken inside the main-thread callback, so operations queue
                    // here. The timeout covers only func, not the wait.
                    await _semaphore.WaitAsync();
                    return await func().WithTimeout(timeout.Value);
                }
                finally
                {
                    // Released in finally so that a call that throws or times out still frees the
                    // slot for the next one.
                    _semaphore.Release();
                }
            });
        }

        /// <summary>
        /// Adapts a call without a result to the generic path by returning a dummy true.
        /// </summary>
        static async Task InvokeThreadSafe(Func<Task> func, TimeSpan? timeout = null, 
            [CallerMemberName] string callerMethod = "")
            => await InvokeThreadSafe(async () => { await func(); return true; }, timeout, callerMethod);
    }
}
