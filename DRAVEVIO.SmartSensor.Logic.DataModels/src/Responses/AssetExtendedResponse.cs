/*
 * Holds one asset's extended details in the ObservableDictionary base. Every property except
 * ConfigurationProfileID and the computed SensorTypeKey is stored there under a string key equal
 * to the property name. Getters call Get<T> with that key and setters call Set with the value and
 * the key, so the dictionary is the single backing store both paths share. Nested data such as
 * pictures, measurements, properties, the firmware update and sensor details use other response
 * types from this namespace. The two ImageSource properties hold Xamarin.Forms images next to the
 * plain data.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System;
    using System.Collections.Generic;
    using Contracts;
    using Enums;
    using MvvmHelpers;
    using Models;
    using Xamarin.Forms;

    /// <summary>
    /// The string passed to Get and to Set must be the same inside each property. A typo in one of
    /// them makes reads and writes use different dictionary entries. Renaming a property without
    /// changing its literal keeps the old key.
    /// </summary>
    public class AssetExtendedResponse : ObservableDictionary, IAssetImageSet, ISensorInformation
    {
        public int AssetID
        {
            get { return Get<int>("AssetID"); }
            set { Set(value, "AssetID"); }
        }

        public string UniqueID
        {
            get { return Get<string>("UniqueID"); }
            set { Set(value, "UniqueID"); }
        }

        public string DeviceID
        {
            get { return Get<string>("DeviceID"); }
            set { Set(value, "DeviceID"); }
        }

        public string AssetName
        {
            get { return Get<string>("AssetName"); }
            set { Set(value, "AssetName"); }
        }

        public string SerialNumber
        {
            get { return Get<string>("SerialNumber"); }
            set { Set(value, "SerialNumber"); }
        }

        public string Description
        {
            get { return Get<string>("Description"); }
            set { Set(value, "Description"); }
        }

        public int PlantID
        {
            get { return Get<int>("PlantID"); }
            set { Set(value, "PlantID"); }
        }

        public string PlantUniqueID
        {
            get { return Get<string>("PlantUniqueID"); }
            set { Set(value, "PlantUniqueID"); }
        }

        public string PlantName
        {
            get { return Get<string>("PlantName"); }
            set { Set(value, "PlantName"); }
        }

        /// <summary>
        /// Nullable, unlike PlantID. IsGroup is stored separately, and nothing in this class keeps
        /// the two consistent.
        /// </summary>
        public int? AssetGroupID
        {
            get { return Get<int?>("AssetGroupID"); }
            set { Set(value, "AssetGroupID"); }
        }

        /// <summary>
        /// AssetType and SensorType are the two inputs that SensorTypeKey is computed from.
        /// </summary>
        public AssetTypeId AssetType
        {
            get { return Get<AssetTypeId>("AssetType"); }
            set { Set(value, "AssetType"); }
        }

        public SensorType SensorType
        {
            get { return Get<SensorType>("SensorType"); }
            set { Set(value, "SensorType"); }
        }

        public string AssetTypeName
        {
            get { return Get<string>("AssetTypeName"); }
            set { Set(value, "AssetTypeName"); }
        }

        public bool IsGroup
        {
            get { return Get<bool>("IsGroup"); }
            set { Set(value, "IsGroup"); }
        }

        public bool IsFavorite
        {
            get { return Get<bool>("IsFavorite"); }
            set { Set(value, "IsFavorite"); }
        }

        public FirmwareUpdateResponse FirmwareUpdate
        {
            get { return Get<FirmwareUpdateResponse>("FirmwareUpdate"); }
            set { Set(value, "FirmwareUpdate"); }
        }

        /// <summary>
        /// Adding to or removing from the returned list does not go through Set; only assigning a
        /// new list does.
        /// </summary>
        public List<AssetPictureResponse> AssetPictures
        {
            get { return Get<List<AssetPictureResponse>>("AssetPictures"); }
            set { Set(value, "AssetPictures"); }
        }

        public SensorRange SensorRange
        {
            get { return Get<SensorRange>("SensorRange"); }
            set { Set(value, "SensorRange"); }
        }

        public BatteryLevel BatteryLevel
        {
            get { return Get<BatteryLevel>("BatteryLevel"); }
            set { Set(value, "BatteryLevel"); }
        }

        public AssetHealthStatus HealthStatus
        {
            get { return Get<AssetHealthStatus>("HealthStatus"); }
            set { Set(value, "HealthStatus"); }
        }

        public List<string> Labels
        {
            get { return Get<List<string>>("Labels"); }
            set { Set(value, "Labels"); }
        }

        /// <summary>
        /// Non-nullable DateTime, unlike the nullable timestamps in some other responses here.
        /// </summary>
        public DateTime LastSyncTimeStamp
        {
            get { return Get<DateTime>("LastSyncTimeStamp"); }
            set { Set(value, "LastSyncTimeStamp"); }
        }

        public DateTime LastMeasurementTimeStamp
        {
            get { return Get<DateTime>("LastMeasurementTimeStamp"); }
            set { Set(value, "LastMeasurementTimeStamp"); }
        }

        public List<AssetPropertyResponse> AssetProperties
        {
            get { return Get<List<AssetPropertyResponse>>("AssetProperties"); }
            set { Set(value, "AssetProperties"); }
        }

        /// <summary>
        /// Each element is itself an ObservableDictionary-backed AssetMeasurementResponse, so its
        /// fields are stored the same way as this class's fields.
        /// </summary>
        public List<AssetMeasurementResponse> Measurements
        {
            get { return Get<List<AssetMeasurementResponse>>("Measurements"); }
            set { Set(value, "Measurements"); }
        }

        public SensorDetailsResponse Sensor
        {
            get { return Get<SensorDetailsResponse>("Sensor"); }
            set { Set(value, "Sensor"); }
        }

        public string MeasurementStatus
        {
            get { return Get<string>("MeasurementStatus"); }
            set { Set(value, "MeasurementStatus"); }
        }

        public bool IsCommunicating
        {
            get { return Get<bool>("IsCommunicating"); }
            set { Set(value, "IsCommunicating"); }
        }

        public string FirmwareVersion
        {
            get { return Get<string>("FirmwareVersion"); }
            set { Set(value, "FirmwareVersion"); }
        }

        /// <summary>
        /// Coordinates are kept as strings, as in AssetResponse, so any numeric parsing is up to
        /// the caller.
        /// </summary>
        public string LocationLatitude
        {
            get { return Get<string>("LocationLatitude"); }
            set { Set(value, "LocationLatitude"); }
        }

        public string LocationLongitude
        {
            get { return Get<string>("LocationLongitude"); }
            set { Set(value, "LocationLongitude"); }
        }

        public DateTime CreatedOn
        {
            get { return Get<DateTime>("CreatedOn"); }
            set { Set(value, "CreatedOn"); }
        }

        /// <summary>
        /// Stored in the same dictionary as the data fields. Callers set these values; they are not
        /// built from AssetPictures inside this class.
        /// </summary>
        public ImageSource AssetImageSource
        {
            get { return Get<ImageSource>("AssetImageSource"); }
            set { Set(value, "AssetImageSource"); }
        }

        public ImageSource NameplateImageSource
        {
            get { return Get<ImageSource>("NameplateImageSource"); }
            set { Set(value, "NameplateImageSource"); }
        }

        public DateTime LastUpdatedOn
        {
            get { return Get<DateTime>("LastUpdatedOn"); }
            set { Set(value, "LastUpdatedOn"); }
        }

        public int OrganizationID
        {
            get { return Get<int>("OrganizationID"); }
            set { Set(value, "OrganizationID"); }
        }

        public bool IsPowerSavingEnabled
        {
            get { return Get<bool>("IsPowerSavingEnabled"); }
            set { Set(value, "IsPowerSavingEnabled"); }
        }

        public string AuthenticationID
        {
            get { return Get<string>("AuthenticationID"); }
            set { Set(value, "AuthenticationID"); }
        }

        public string AuthenticationPassKey
        {
            get { return Get<string>("AuthenticationPassKey"); }
            set { Set(value, "AuthenticationPassKey"); }
        }

        /// <summary>
        /// Computed on every read from the current SensorType and AssetType via SensorTypeKey.New.
        /// It has no dictionary entry, so changing either source property changes the next result
        /// without any Set call for this key.
        /// </summary>
        public SensorTypeKey SensorTypeKey => SensorTypeKey.New(SensorType, AssetType);

        /// <summary>
        /// A plain auto-property with its own backing field rather than a dictionary entry. Set is
        /// never called for it, and it does not appear among the dictionary contents.
        /// </summary>
        public int? ConfigurationProfileID { get; set; }

        public int AssetResponsibleID
        {
            get { return Get<int>("AssetResponsibleID"); }
            set { Set(value, "AssetResponsibleID"); }
        }

        public string AssetResponsibleName
        {
            get { return Get<string>("AssetResponsibleName"); }
            set { Set(value, "AssetResponsibleName"); }
        }
    }
}
