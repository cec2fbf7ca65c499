/*
 * Vibrates in a repeating pattern until StopVibration runs, either when called directly or when a
 * 30-second timer fires. StartVibration must come first, because only it sets the vibrator and
 * timer that StopVibration uses.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using Android.OS;
using System.Timers;

namespace DRAVEVIO.SmartSensor.Apps.Droid.Platform
{
    public class VibrationService : IVibrationService
    {
		Timer _timer;
		private Vibrator _vibrator;

		public void StartVibration()
		{
			_timer = new System.Timers.Timer();
			_timer.Interval = 30000;
			_timer.Elapsed += (s, e) =>
			{
				StopVibration();
			};

			_vibrator = (Vibrator)Android.App.Application.Context.GetSystemService(Android.Content.Context.VibratorService);
			const int vibD = 100;
			const int viD = 400;
			var pattern = new long[]
			{
				vibD, viD
			};


			// The pattern waits 100 ms and vibrates for 400 ms; repeat index 0 loops it without
			// end.
			_vibrator.Vibrate(pattern, 0);
			_timer.Start();
		}

		public bool StopVibration()
		{
			_vibrator.Cancel();
			_timer.Stop();
			return true;
		}
	}
}
