/*
 * Notification kinds with None at 0 as the default; 4 is skipped, so a value cast from 4 names no
 * member.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public enum NotificationType
    {
        None = 0,
        UserAddedToGroup = 1,
        LoadMeasurementsAlert = 2,
        LoadMeasurementsAlarm = 3,
        LoadMeasurementsReminder = 5,
        NewUserNotification = 6,
        UserOrganizationChange = 7
    }
}
