using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;

namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts
{
    /// <summary>
    /// Bluetooth device contract.
    /// </summary>
    internal interface IBleDevice
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        Guid Id { get; }
        /// <summary>
        /// Gets the name.
        /// <para />
        /// This is from the native device name value.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }
        /// <summary>
        /// Gets the RSSI.NET value gathered from the scan
        /// <para />
        /// Note: This is not always correct due to how devices read this out.  Some devices - iOS - do not let you access this readily if at all
        /// </summary>
        /// <value>The RSSI.NET</value>
        int Rssi { get; }
        /// <summary>
        /// Gets the native device object
        /// </summary>
        /// <value>The native device.</value>
        object NativeDevice { get; }
        /// <summary>
        /// Gets the state of the device connection to the adapter
        /// </summary>
        /// <value>The state.</value>
        BleDeviceState State { get; }
        /// <summary>
        /// Gets the advertisements.
        /// </summary>
        /// <returns>The advertisements.</returns>
        IList<BleAdvertisementRecord> AdvertisementRecords { get; }
        /// <summary>
        /// Gets the service that matches the identifier.  Service discovery is cached on connection to the peripheral after the initial call
        /// </summary>
        /// <returns>The service async.</returns>
        /// <param name="id">Identifier.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        Task<IBleService> GetServiceAsync(Guid id, CancellationToken cancellationToken = new CancellationToken());
        /// <summary>
        /// Gets the services from discovery.  Service discovery is cached on connection to the peripheral after the initial call
        /// </summary>
        /// <returns>The services.</returns>
        /// <param name="cancellationToken">Cancellation token.</param>
        Task<IList<IBleService>> GetServicesAsync(CancellationToken cancellationToken = new CancellationToken());
        /// <summary>
        /// Requests the mtu size
        /// </summary>
        /// <param name="requestValue">Request value.</param>
        Task<int> RequestMtuAsync(int requestValue);
    }
}
