/*
 * Build turns a string dictionary of payload values into a notification with a generated id. Ids
 * come from the current UTC tick count plus a static counter shared by all instances.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System;
    using System.Collections.Generic;
    using Enums;

    public class NotificationData
    {
        /// <summary>
        /// Incremented on every id request, so calls made one after another within one tick get
        /// consecutive values.
        /// </summary>
        private static int _count;

        public int Id { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        public NotificationType Type { get; set; }

        public int UserId { get; set; }

        public int AssetId { get; set; }

        public bool IsSilentlyProcessable { get; set; }

        public static NotificationData Build(IDictionary<string, string> valuesDict)
        {
            if (valuesDict == null)
            {
                return null;
            }

            // TryGetValue leaves the local null when a key is missing, so a missing title or body
            // becomes null on the result.
            valuesDict.TryGetValue("title", out var title);
            valuesDict.TryGetValue("body", out var message);
            valuesDict.TryGetValue("type", out var type);
            valuesDict.TryGetValue("assetID", out var assetIdRaw);
            valuesDict.TryGetValue("userID", out var userIdRaw);
            // A missing or non-numeric id parses to 0. For example, an assetID of "abc" gives
            // AssetId 0.
            int.TryParse(assetIdRaw, out int assetId);
            int.TryParse(userIdRaw, out int userId);
            var notificationType = type.ToNotificationType();
            return new NotificationData
            {
                Id = GenerateId(notificationType, assetId),
                Type = notificationType,
                Title = title,
                Message = message,
                AssetId = assetId,
                UserId = userId,
                IsSilentlyProcessable = notificationType.IsSilentlyProcessable()
            };
        }

        private static int GenerateId(NotificationType type, int assetId)
        {
            return GetUtcEpochSecondsNow();
        }

        public static int GetUtcEpochSecondsNow()
        {
            // The tick count is cast to int, which keeps only its low 32 bits in the default
            // unchecked context, and then the counter is added.
            return (int)DateTime.UtcNow.Ticks + _count++;
        }
    }
}
