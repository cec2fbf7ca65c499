/*
 * Platform checks and actions for time settings, closing the app, and Bluetooth and location
 * state; each Activate method returns a bool.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IPlatformFeatures
    {
        void OpenTimeSettings();

        void CloseApplication();
        
        bool IsBluetoothActive();
        
        bool ActivateBluetooth();

        bool IsLocationActive();
        
        bool ActivateLocation();

        bool IsVibrationActivationEnabled();
    }
}
