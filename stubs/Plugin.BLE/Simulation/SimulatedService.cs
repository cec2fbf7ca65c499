// Stand-in for Plugin.BLE: a GATT service of a simulated peripheral.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.BLE.Abstractions.Contracts;

namespace Plugin.BLE.Simulation
{
    internal class SimulatedService : IService
    {
        private readonly List<SimulatedCharacteristic> _characteristics = new List<SimulatedCharacteristic>();

        public SimulatedService(SimulatedDevice device, Guid id)
        {
            Device = device;
            Id = id;
        }

        public SimulatedDevice Device { get; }

        public Guid Id { get; }

        /// <summary>
        /// Name is the id as text here, whereas Plugin.BLE looks the id up among its known services
        /// and gives that name, or "Unknown Service".
        /// </summary>
        public string Name => Id.ToString();

        public SimulatedCharacteristic Add(Guid id, bool canRead, bool canWrite)
        {
            var characteristic = new SimulatedCharacteristic(this, id, canRead, canWrite);
            _characteristics.Add(characteristic);
            return characteristic;
        }

        public Task<ICharacteristic> GetCharacteristicAsync(Guid id)
        {
            return Task.FromResult<ICharacteristic>(_characteristics.FirstOrDefault(c => c.Id == id));
        }

        public Task<IReadOnlyList<ICharacteristic>> GetCharacteristicsAsync()
        {
            return Task.FromResult<IReadOnlyList<ICharacteristic>>(_characteristics.ToList<ICharacteristic>());
        }
    }
}
