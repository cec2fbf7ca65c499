using System;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.UI.Phone.Views
{
    /// <summary>
    /// A countdown shown as progress filling up: Start runs it for a duration and calls back when
    /// it is full; Stop ends it without the call.
    /// </summary>
    public class CircularProgressView : ProgressBar
    {
        private int _run;

        public void Start(TimeSpan duration, Action completed)
        {
            var run = ++_run;
            var started = DateTime.UtcNow;
            Progress = 0;
            Device.StartTimer(TimeSpan.FromMilliseconds(100), () =>
            {
                if (run != _run)
                {
                    return false;
                }
                Progress = Math.Min(1, (DateTime.UtcNow - started).TotalMilliseconds / duration.TotalMilliseconds);
                if (Progress < 1)
                {
                    return true;
                }
                completed?.Invoke();
                return false;
            });
        }

        public void Stop()
        {
            _run++;
        }
    }
}
