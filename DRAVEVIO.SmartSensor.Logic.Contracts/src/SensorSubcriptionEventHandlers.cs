namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public delegate void ShockDetectionClosedEventHandler(ShockDetectionResult result);

    /// <summary>
    /// useOldSubscription is true when the original sensor's subscription is kept.
    /// </summary>
    public delegate void ChooseSubscriptionClosedEventHandler(DialogResult dialogResult, bool useOldSubscription);
}
