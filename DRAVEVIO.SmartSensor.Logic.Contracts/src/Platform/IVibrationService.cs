/*
 * Starts vibration; StopVibration returns a bool outcome.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Platform
{
    public interface IVibrationService
    {
        void StartVibration();

        bool StopVibration();
    }
}
