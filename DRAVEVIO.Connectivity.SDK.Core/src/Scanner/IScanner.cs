using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Scanner
{
	/// <summary>
	/// Scanner implementation for a certain communication channel.
	/// </summary>
	internal interface IScanner
    {
		/// <summary>
		/// Starts scanning for devices.
		/// </summary>
		/// <param name="deviceTypes">Device types to scan for.</param>
		Task StartScanAsync(DeviceType[] deviceTypes);

		/// <summary>
		/// Stops scanning for devices.
		/// </summary>
		Task StopScanAsync();

		/// <summary>
		/// Sets listener that notify about device being discovered.
		/// </summary>
		void SetScannerListener(IScannerListener listener);

		/// <summary>
		/// Indicated if scanner is scanning for devices.
		/// </summary>
		bool IsScanning { get; }
    }
}
