// Stand-in for Plugin.BLE: a GATT characteristic of a connected peripheral.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Abstractions.Contracts
{
    public interface ICharacteristic
    {
        Guid Id { get; }

        /// <summary>
        /// The last value read or notified.
        /// </summary>
        byte[] Value { get; }

        bool CanRead { get; }

        bool CanWrite { get; }

        IService Service { get; }

        /// <summary>
        /// Raised for each notification while updates are started; handlers read Value.
        /// </summary>
        event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

        Task<byte[]> ReadAsync(CancellationToken cancellationToken = default(CancellationToken));

        Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default(CancellationToken));

        Task StartUpdatesAsync();

        Task StopUpdatesAsync();
    }
}
