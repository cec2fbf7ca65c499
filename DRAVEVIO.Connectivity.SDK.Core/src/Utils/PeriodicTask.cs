/*
 * Runs a callback repeatedly, with a fixed delay between calls, until stopped. Start launches a
 * loop that is not awaited, and the first tick comes one interval after Start, not immediately.
 * Stop only cancels the token; IsRunning turns false when the loop itself ends.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.Utils
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    internal class PeriodicTask
    {
        private readonly TimeSpan _interval;
        private readonly Action _tick;
        private CancellationTokenSource _cancellation;
        public bool IsRunning { get; private set; }

        public PeriodicTask(TimeSpan interval, Action tick = null)
        {
            _interval = interval;
            _tick = tick;
        }

        public void Start()
        {
            if (IsRunning == false)
            {
                IsRunning = true;
                _cancellation = new CancellationTokenSource();
                RunTimer();
            }
        }

        public void Stop()
        {
            _cancellation?.Cancel();
        }

        /// <summary>
        /// Cancels the current loop and starts a new one without waiting for the old loop to end.
        /// </summary>
        public void Restart()
        {
            Stop();
            IsRunning = false;
            Start();
        }

        private async Task RunTimer()
        {
            // Captures this loop's token source, so a later Restart, which swaps _cancellation,
            // does not change which token this loop watches.
            var cancellation = _cancellation;
            try
            {
                while (cancellation.IsCancellationRequested == false)
                {
                    await Task.Delay(_interval, cancellation.Token);
                    if (cancellation.IsCancellationRequested)
                    {
                        break;
                    }

                    _tick?.Invoke();
                }
            }
            catch (TaskCanceledException)
            {
            }
            finally
            {
                // Only the loop that owns the current token clears IsRunning, so an older loop
                // ending after Restart cannot mark the new loop as stopped.
                if (_cancellation == cancellation)
                {
                    IsRunning = false;
                }
            }
        }
    }
}
