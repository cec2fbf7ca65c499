// Stand-in for Plugin.BLE: a GATT service of a connected peripheral.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.BLE.Abstractions.Contracts
{
    public interface IService
    {
        Guid Id { get; }

        string Name { get; }

        Task<ICharacteristic> GetCharacteristicAsync(Guid id);

        Task<IReadOnlyList<ICharacteristic>> GetCharacteristicsAsync();
    }
}
