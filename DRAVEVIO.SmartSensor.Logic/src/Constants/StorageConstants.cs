/*
 * String constants used as storage keys for the auth session, user name, device identity,
 * language, tutorial, agreement and notification settings.
 */
namespace DRAVEVIO.SmartSensor.Logic.Constants
{
    public static class StorageConstants
    {
        /// <summary>
        /// Each value equals its constant name. Changing a value creates a new key, so anything
        /// looked up by the old string will no longer match.
        /// </summary>
        public const string AuthSession = "AuthSession";

        public const string UserName = "UserName";

        public const string DeviceRegisteredVersion = "DeviceRegisteredVersion";

        public const string DeviceUid = "DeviceUid";

        public const string MeasurementUnitStandard = "MeasurementUnitStandard";

        public const string UserSawTutorial = "UserSawTutorial";

        public const string SaveTutorialSettings = "SaveTutorialSettings";

        public const string AcceptUserAgreement = "AcceptUserAgreement";

        public const string UserSawChinaLaw = "UserSawChinaLaw";

        public const string HostingLocation = "HostingLocation";

        public const string PreferredLanguage = "PreferredLanguage";

        public const string AppVersion = "AppVersion";

        public const string NotificationDeviceToken = "NotificationDeviceToken";

        public const string SaveLanguageSelection = "SaveLanguageSelection";

        public const string UserFirmwareUpdatePostponeTimestamp = "UserFirmwareUpdatePostponeTimestamp";
    }
}
