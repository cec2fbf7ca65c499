using System;

namespace DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts.Args
{
    /// <summary>
    /// The characteristic updated event arguments.
    /// </summary>
    internal class BleCharacteristicUpdatedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BleCharacteristicUpdatedEventArgs" /> class.
        /// </summary>
        /// <param name="characteristic">Characteristic.</param>
        public BleCharacteristicUpdatedEventArgs(IBleCharacteristic characteristic)
        {
            // Stored as passed, with no null check. Handlers read the updated data from the
            // characteristic's Value.
            this.Characteristic = characteristic;
        }

        /// <summary>
        /// Gets the characteristic.
        /// </summary>
        /// <value>The characteristic.</value>
        public IBleCharacteristic Characteristic { get; }
    }
}
