namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    /// <summary>
    /// Log Levels
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Members are declared in increasing severity.
        /// </summary>
        Info,
        Debug,
        Error,
        Fatal
    }
}
