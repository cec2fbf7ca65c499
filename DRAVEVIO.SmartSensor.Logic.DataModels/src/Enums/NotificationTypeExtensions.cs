/*
 * Parses text ids into NotificationType and marks a fixed set of types as silently processable.
 */
using System;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Enums
{
    public static class NotificationTypeExtensions
    {
        /// <summary>
        /// Only UserOrganizationChange is in the set; adding a type here makes
        /// IsSilentlyProcessable return true for it.
        /// </summary>
        private static NotificationType[] SilentlyProcessableTypes = 
        {
            NotificationType.UserOrganizationChange
        };

        public static bool IsSilentlyProcessable(this NotificationType type) =>
            SilentlyProcessableTypes.Contains(type);

        public static NotificationType ToNotificationType(this string notificationTypeId)
        {
            // Both checks must pass, so "abc", null or a number with no matching member all fall
            // back to None.
            if (int.TryParse(notificationTypeId, out var parsedType) && Enum.IsDefined(typeof(NotificationType), parsedType))
            {
                return (NotificationType)parsedType;
            }

            return NotificationType.None;
        }
    }
}
