namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    /// <summary>
    /// Interface texts of the current language, by resource key.
    /// </summary>
    public interface ILocalization
    {
        string GetString(string key);
    }
}
