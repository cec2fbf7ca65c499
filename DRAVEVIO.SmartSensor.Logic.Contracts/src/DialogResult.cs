namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    /// <summary>
    /// How a popup was closed: the button the user pressed, or how the popup went away.
    /// </summary>
    public enum DialogResult
    {
        None,
        NotSet,
        Ok,
        Cancel,
        Canceled,
        Abort,
        Closed,
        Yes,
        No
    }
}
