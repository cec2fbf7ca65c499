namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    /// <summary>
    /// A popup shown by the popup manager; the handle closes it again.
    /// </summary>
    public interface IPopup
    {
    }
}
