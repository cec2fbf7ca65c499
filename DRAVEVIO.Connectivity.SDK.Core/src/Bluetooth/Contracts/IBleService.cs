using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts
{
    /// <summary>
    /// Bluetooth service contract.
    /// </summary>
    internal interface IBleService
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        Guid Id { get; }
        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; }
        /// <summary>
        /// Gets the characteristic that matches identifier.  
        /// <para />
        /// Characteristic discovery is cached on the device after the initial call
        /// </summary>
        /// <returns>The characteristic.</returns>
        /// <param name="id">Identifier.</param>
        Task<IBleCharacteristic> GetCharacteristicAsync(Guid id);
        /// <summary>
        /// Gets the characteristics from discovery.
        /// <para />
        /// Characteristic discovery is cached on the device after the initial call
        /// </summary>
        Task<IEnumerable<IBleCharacteristic>> GetCharacteristicsAsync();
    }
}
