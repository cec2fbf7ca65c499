using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Scanner
{
	/// <summary>
	/// Manages scanner behavior.
	/// </summary>
	internal interface IScannerListener : IListener
	{
		/// <summary>
		/// Notifies listener that device is discovered
		/// </summary>
		/// <param name="device">Discovered device.</param>
		void OnDeviceAdvertised(Device device);

		/// <summary>
		/// Notifies listener that scaning error is occured 
		/// </summary>
		/// <param name="error">Scanning error.</param>
		void OnScannerError(ScanError error);
	}
}
