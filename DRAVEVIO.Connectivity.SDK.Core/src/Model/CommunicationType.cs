/*
 * Extendable enumeration of communication channels; this class declares one value, BluetoothLE.
 */
using DRAVEVIO.Connectivity.SDK.Core.Utils;

namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
    public class CommunicationType : ExtendableEnum<CommunicationType>
    {
        public static readonly CommunicationType BluetoothLE = CreateValue(nameof(BluetoothLE));
    }
}
