/*
 * Platform hook that hides the on-screen keyboard when called.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IForceKeyboardDismissService
    {
        void DismissKeyboard();
    }
}
