namespace DRAVEVIO.SmartSensor.Logic.Model.Dashboard
{
    /// <summary>
    /// Notes beside each member give the visual used for that card.
    /// </summary>
    public enum DashboardCardType
    {
        Event, // colored circle
        HealthParameter,// Maximum of all health, pie chart
        OperationalParameter,// Maximum of all operational, line chart
        Asset,// plant icon
        Sensor,// sensor icon, sensor name, last measure, battery level
        History // Max of measurements of the log, bar chart
    }
}
