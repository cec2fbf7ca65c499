/*
 * Two boolean checks, one for denied permission and one for a missing characteristic.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Edwin.Base
{
    internal interface IDataReceivedDispatcher
    {
        bool PermissionDenied();

        bool CharacteristicNotFound();
    }
}
