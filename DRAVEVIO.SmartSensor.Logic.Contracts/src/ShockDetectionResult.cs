/*
 * Two-way choice, Continue or Stop, passed to ShockDetectionClosedEventHandler.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public enum ShockDetectionResult
    {
        Continue,
        Stop
    }
}
