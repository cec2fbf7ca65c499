// Stand-in for Plugin.BLE: a GATT characteristic of a simulated peripheral.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;
using Plugin.BLE.Abstractions.EventArgs;

namespace Plugin.BLE.Simulation
{
    /// <summary>
    /// Read and write go straight to the simulated device while it is connected, without the
    /// CanRead or CanWrite check on which Plugin.BLE throws; cancellation tokens are ignored, and
    /// starting updates only sets the flag that lets Notify through.
    /// </summary>
    internal class SimulatedCharacteristic : ICharacteristic
    {
        private readonly SimulatedService _service;
        private bool _isUpdating;

        public SimulatedCharacteristic(SimulatedService service, Guid id, bool canRead, bool canWrite)
        {
            _service = service;
            Id = id;
            CanRead = canRead;
            CanWrite = canWrite;
        }

        public Guid Id { get; }

        public byte[] Value { get; set; }

        public bool CanRead { get; }

        public bool CanWrite { get; }

        public IService Service => _service;

        public event EventHandler<CharacteristicUpdatedEventArgs> ValueUpdated;

        public Task<byte[]> ReadAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            EnsureConnected();
            Value = _service.Device.OnRead(this);
            return Task.FromResult(Value);
        }

        public Task<bool> WriteAsync(byte[] data, CancellationToken cancellationToken = default(CancellationToken))
        {
            EnsureConnected();
            _service.Device.OnWrite(this, data);
            return Task.FromResult(true);
        }

        public Task StartUpdatesAsync()
        {
            _isUpdating = true;
            return Task.CompletedTask;
        }

        public Task StopUpdatesAsync()
        {
            _isUpdating = false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// A notification reaches the host only while updates are started and the link is up.
        /// </summary>
        internal void Notify(byte[] value)
        {
            if (_isUpdating && _service.Device.State == DeviceState.Connected)
            {
                Value = value;
                ValueUpdated?.Invoke(this, new CharacteristicUpdatedEventArgs(this));
            }
        }

        private void EnsureConnected()
        {
            if (_service.Device.State != DeviceState.Connected)
            {
                throw new InvalidOperationException("Device " + _service.Device.Name + " disconnected");
            }
        }
    }
}
