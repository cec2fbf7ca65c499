using System;
using System.Threading;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args;

namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts
{
    /// <summary>
    /// Bluetooth characteristic contract.
    /// </summary>
    internal interface IBleCharacteristic
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        Guid Id { get; }
        /// <summary>
        /// Gets the last updated value, if any.
        /// </summary>
        /// <value>The value.</value>
        byte[] Value { get; }
        /// <summary>
        /// Gets a value indicating whether this instance can write.
        /// </summary>
        /// <value><c>true</c> if this instance can write; otherwise, <c>false</c>.</value>
        bool CanWrite { get; }
        /// <summary>
        /// Gets a value indicating whether this instance can read.
        /// </summary>
        /// <value><c>true</c> if this instance can read; otherwise, <c>false</c>.</value>
        bool CanRead { get; }
        /// <summary>
        /// Gets the service that owns this charateristic.
        /// </summary>
        /// <value>The service.</value>
        IBleService Service { get; }
        /// <summary>
        /// Write the specified data to the characteristic.
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = new CancellationToken());
        /// <summary>
        /// Read the value of the characteristic.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        Task<byte[]> ReadAsync(CancellationToken cancellationToken = new CancellationToken());
        /// <summary>
        /// Enable notification for characteristic and subscribe for data changes
        /// </summary>
        Task StartUpdatesAsync();
        /// <summary>
        /// Disable notifitaction for characteristic and unsubcribe from changes
        /// </summary>
        Task StopUpdatesAsync();
        /// <summary>
        /// Occurs if the value of the characteristic was updated.
        /// </summary>
        event EventHandler<BleCharacteristicUpdatedEventArgs> ValueUpdated;
    }
}
