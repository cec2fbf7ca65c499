// Stand-in for Plugin.BLE: the characteristic whose value was notified.
namespace Plugin.BLE.Abstractions.EventArgs
{
    public class CharacteristicUpdatedEventArgs : System.EventArgs
    {
        public CharacteristicUpdatedEventArgs(Contracts.ICharacteristic characteristic)
        {
            Characteristic = characteristic;
        }

        public Contracts.ICharacteristic Characteristic { get; }
    }
}
