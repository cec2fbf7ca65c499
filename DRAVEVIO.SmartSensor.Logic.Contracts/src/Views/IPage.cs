namespace DRAVEVIO.SmartSensor.Logic.Contracts.Views
{
    /// <summary>
    /// A page the navigation manager can show; view models navigate by page interface.
    /// </summary>
    public interface IPage
    {
    }
}
