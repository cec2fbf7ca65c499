namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    /// <summary>
    /// All is 0; Maintenance is 8, so values are not contiguous.
    /// </summary>
    public enum EventLogType
    {
        All = 0,
        Recommendations = 1,
        Alarms = 2,
        Alerts = 3,
        Comment = 4,
        /// <summary>
        /// A sensor's disconnection; its title is its subtype's.
        /// </summary>
        Disconnect = 5,
        Maintenance = 8
    }
}
