/*
 * Starts a repeating Xamarin.Forms timer that the returned Timer object can stop.
 */
using System;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
	public static class TimerUtils
	{
		public static Timer StartTimer(TimeSpan interval, Func<bool> callback)
		{
			var cancelableTimer = new Timer();
			Device.StartTimer(interval, () =>
			{
				// Cancel takes effect at the next tick; returning false here, or from the
				// callback, or having no callback, stops the timer.
				if (cancelableTimer.IsCanceled)
				{
					return false;
				}

				return callback?.Invoke() ?? false;
			});
			return cancelableTimer;
		}
	}

	public class Timer
	{
		public bool IsCanceled { get; private set; }

		public void Cancel()
		{
			IsCanceled = true;
		}
	}
}
