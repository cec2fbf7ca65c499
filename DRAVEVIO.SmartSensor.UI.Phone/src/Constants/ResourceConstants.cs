/*
 * Groups the string keys that the converters and pages hand to the UI. The keys cover health
 * statuses and their coloured circles, asset placeholders, name tags, proximity, battery, tutorial
 * steps, API call and picture-load icons, event log icons and firmware update pictures. The
 * converters in this project import the class with `using static` and return these values as
 * binding results. Several converters keep enum-to-key maps that point into the constant groups
 * below.
 */
namespace DRAVEVIO.SmartSensor.UI.Phone.Constants
{
    public class ResourceConstants
    {
        /// <summary>
        /// The health status names are plain lowercase words, while the matching circle keys
        /// further down are separate values.
        /// </summary>
        public const string HealthStatusUndefined = "undefined";

        public const string HealthStatusHealthy = "healthy";

        public const string HealthStatusAlert = "alert";

        public const string HealthStatusWarning = "warning";

        /// <summary>
        /// These are placeholder keys per asset type for viewing. The "Edit" group below is a
        /// separate set used while editing.
        /// </summary>
        public const string MotorImagePlaceholder = "motor_image_placeholder";

        public const string PumpImagePlaceholder = "pump_image_placeholder";

        public const string BearingImagePlaceholder = "bearing_image_placeholder";

        public const string AmbientImagePlaceholder = "ambient_image_placeholder";

        public const string EcmDriveImagePlaceholder = "ecmdrive_image_placeholder";
        public const string CoMoImagePlaceholder = "como_image_placeholder";

        /// <summary>
        /// EditImagePlaceholderConverter returns keys from this group for the asset types it maps.
        /// </summary>
        public const string EditMotorImagePlaceholder = "edit_motor_image_placeholder";

        public const string EditPumpImagePlaceholder = "edit_pump_image_placeholder";

        public const string EditBearingImagePlaceholder = "edit_bearing_image_placeholder";

        public const string EditAmbientImagePlaceholder = "edit_ambient_image_placeholder";

        public const string EditEcmDriveImagePlaceholder = "edit_ecmdrive_image_placeholder";

        /// <summary>
        /// NameTagIconConverter maps all five of these keys to their AssetTypeId values.
        /// </summary>
        public const string AssetNameTagMotorImage = "nametag_image_motor";

        public const string AssetNameTagPumpImage = "nametag_image_pump";

        public const string AssetNameTagBearingImage = "nametag_image_bearing";

        public const string AssetNameTagAmbientImage = "nametag_image_ambient";

        public const string AssetNameTagEcmDriveImage = "nametag_image_ecmdrive";

        /// <summary>
        /// The three proximity levels each get their own key, ordered from far to close.
        /// </summary>
        public const string ProximityFar = "proximity_far";

        public const string ProximityMedium = "proximity_medium";

        public const string ProximityClose = "proximity_close";

        public const string BatteryStatusUnknown = "";

        public const string BatteryStatusEmpty = "battery_empty";

        public const string BatteryStatusFull = "battery_full";

        public const string BatteryStatusMedium = "battery_medium";

        public const string BatteryStatusLow = "battery_low";

        public const string TutorialStepDetectSelectSensor = "select_sensor";

        public const string TutorialStepActivateSensor = "activate_sensor";

        public const string TutorialStepTakeAPhoto = "take_photo";

        public const string TutorialStepAddEditNameplate = "onboarding_nameplate";

        public const string TutorialStepMeasure = "measure";

        /// <summary>
        /// These are the circle keys for each health status, paired with the status names declared
        /// at the top of the class.
        /// </summary>
        public const string HealthStatusUndefinedCircle = "ellipse_gray";

        public const string HealthStatusHealthyCircle = "ellipse_green";

        public const string HealthStatusAlertCircle = "ellipse_red";

        public const string HealthStatusWarningCircle = "ellipse_yellow";

        /// <summary>
        /// These four icons cover the stages of an API call: upload, download, success and failure.
        /// </summary>
        public const string ApiCallStatusUploading = "icon_upload";

        public const string ApiCallStatusDownloading = "icon_download";

        public const string ApiCallStatusSuccess = "icon_success";

        public const string ApiCallStatusFail = "icon_fail";

        /// <summary>
        /// EditImagePlaceholderConverter returns one of these two when it is bound to a bool. True
        /// gives the fail icon and false gives the downloading icon.
        /// </summary>
        public const string PictureDownloading = "icon_download_white";

        public const string PictureDownloadFail = "icon_fail_white";

        /// <summary>
        /// EventLogIconConverter maps each EventLogType member to one of these.
        /// </summary>
        public const string EventLogTypeAlerts = "event_alert";

        public const string EventLogTypeAlarms = "event_alarm";

        public const string EventLogTypeMaintenance = "event_maintenance";

        /// <summary>
        /// FirmwareUpdatePictureConverter only covers motor, pump and bearing. Other asset types
        /// get an empty string there.
        /// </summary>
        public const string FirmwareUpdateMotor = "fota_motor";

        public const string FirmwareUpdatePump = "fota_pump";

        public const string FirmwareUpdateBearing = "fota_bearing";
    }
}
