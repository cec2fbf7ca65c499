// Stand-in for Plugin.BLE: a simulated peripheral. Subclasses hold the sensor's state and answer
// what the host writes; notifications go out one after another, after the write has returned.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions;
using Plugin.BLE.Abstractions.Contracts;

namespace Plugin.BLE.Simulation
{
    internal abstract class SimulatedDevice : IDevice
    {
        private readonly object _gate = new object();
        private Task _notifications = Task.CompletedTask;

        protected SimulatedDevice(string name)
        {
            Name = name;
            // The same name gives the same id on every run, as a real peripheral keeps its address.
            Id = new Guid(MD5.HashData(Encoding.UTF8.GetBytes(name)));
            IsAdvertising = true;
        }

        public Guid Id { get; }

        public string Name { get; }

        public int Rssi { get; protected set; } = -60;

        public object NativeDevice => this;

        public DeviceState State { get; private set; }

        public abstract IList<AdvertisementRecord> AdvertisementRecords { get; }

        public bool IsAdvertising { get; protected set; }

        protected abstract IReadOnlyList<SimulatedService> Services { get; }

        public Task<IService> GetServiceAsync(Guid id, CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult<IService>(State == DeviceState.Connected ? Services.FirstOrDefault(s => s.Id == id) : null);
        }

        public Task<IReadOnlyList<IService>> GetServicesAsync(CancellationToken cancellationToken = default(CancellationToken))
        {
            return Task.FromResult<IReadOnlyList<IService>>(State == DeviceState.Connected ? Services.ToList<IService>() : new List<IService>());
        }

        public Task<int> RequestMtuAsync(int requestValue)
        {
            return Task.FromResult(Math.Min(requestValue, 247));
        }

        internal void Connect()
        {
            State = DeviceState.Connected;
            OnConnected();
        }

        internal void Disconnect()
        {
            State = DeviceState.Disconnected;
        }

        /// <summary>
        /// Called with every write of the host to one of the device's characteristics.
        /// </summary>
        internal abstract void OnWrite(SimulatedCharacteristic characteristic, byte[] data);

        /// <summary>
        /// Called when the host reads a characteristic; by default the value last set.
        /// </summary>
        internal virtual byte[] OnRead(SimulatedCharacteristic characteristic) => characteristic.Value;

        protected virtual void OnConnected()
        {
        }

        /// <summary>
        /// Queues a notification; it is delivered after the current write has returned and after
        /// every notification queued before it.
        /// </summary>
        protected void Notify(SimulatedCharacteristic characteristic, byte[] value)
        {
            lock (_gate)
            {
                _notifications = _notifications.ContinueWith(_ => characteristic.Notify(value), TaskScheduler.Default);
            }
        }
    }
}
