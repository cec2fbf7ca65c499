using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Scanner
{
	/// <summary>
	/// Discovers devices by scanning channel and performs scanning.
	/// </summary>
	public interface IScannerManager
    {
        /// <summary>
        /// Starts scanning for nearby devices.
        /// </summary>
        Task StartDiscoveryAsync(params DeviceType[] deviceTypes);

		/// <summary>
		/// Stops discovery process.
		/// </summary>
		Task StopDiscoveryAsync(params DeviceType[] deviceTypes);

		/// <summary>
		/// Delegates discovery listener callback.
		/// </summary>
		void AddDiscoveryListener(IDiscoveryListener listener);

		/// <summary>
		/// Removes discovery listener.
		/// </summary>
		void RemoveDiscoveryListener(IDiscoveryListener listener);

		/// <summary>
		/// Indicates if scanner is scanning for nearby devices.
		/// </summary>
		bool IsScanning(DeviceType deviceType);
	}
}
