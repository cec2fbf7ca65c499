namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public delegate void ShockDetectionClosedEventHandler(ShockDetectionResult result);
}
