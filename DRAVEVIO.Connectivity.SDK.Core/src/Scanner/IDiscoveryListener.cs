using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Devices;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Scanner
{
	/// <summary>
	/// Describes all available callbacks related to discovering nearby devices.
	/// </summary>
	public interface IDiscoveryListener : IDeviceRangeListener
	{
		/// <summary>
		/// Notify listener, if any <see cref="ScanError"/> occurs.
		/// </summary>
		/// <param name="error">A scaning error</param>
		void OnError(ScanError error);
	}
}
