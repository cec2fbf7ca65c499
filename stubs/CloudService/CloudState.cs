// Stand-in for the cloud service the app talks to (see the README): the server's state, held in
// memory. It starts from the seed file; devices, sessions, assets, events, measurements and the
// rest change as the app calls.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using DRAVEVIO.DataTransferObjects;
using DRAVEVIO.DataTransferObjects.AppLog;
using DRAVEVIO.DataTransferObjects.Asset;
using DRAVEVIO.DataTransferObjects.AssetType;
using DRAVEVIO.DataTransferObjects.Device;
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.EventLog;
using DRAVEVIO.DataTransferObjects.Firmware;
using DRAVEVIO.DataTransferObjects.Measurement;
using DRAVEVIO.DataTransferObjects.Plant;
using DRAVEVIO.DataTransferObjects.Sensor;
using DRAVEVIO.DataTransferObjects.Subscription;
using DRAVEVIO.DataTransferObjects.User;

namespace CloudService
{
    public class CloudState
    {
        #region Seed

        public int TokenLifetimeMinutes { get; set; }

        public List<Organization> Organizations { get; set; }

        public List<User> Users { get; set; }

        public List<UserLanguageResponseDTO> Languages { get; set; }

        public List<AppVersion> AppVersions { get; set; }

        public List<MeasurementUnitGroupResponseDTO> MeasurementUnits { get; set; }

        public PackageDropDTO PackageDrop { get; set; }

        public List<Firmware> Firmware { get; set; }

        public List<Plant> Plants { get; set; }

        public List<AssetGroup> AssetGroups { get; set; }

        public List<Asset> Assets { get; set; }

        public List<Sensor> Sensors { get; set; }

        public List<ActivationCode> ActivationCodes { get; set; }

        /// <summary>
        /// The subscription of a sensor without a paid one: the basic (free) one.
        /// </summary>
        public SensorActiveSubscriptionResponseDTO BasicSubscription { get; set; }

        public List<EventLogResponseDTO> EventLogs { get; set; }

        public List<Measurement> Measurements { get; set; }

        /// <summary>
        /// Product data by serial number: product information, spare parts and nameplate defaults.
        /// </summary>
        public List<Product> Products { get; set; }

        /// <summary>
        /// Bearing geometry by bearing part number.
        /// </summary>
        public Dictionary<string, BearingDataResponseDTO> Bearings { get; set; }

        #endregion

        #region Added while running

        public Dictionary<string, DeviceRegisterRequestDTO> Devices { get; } = new Dictionary<string, DeviceRegisterRequestDTO>();

        public List<Session> Sessions { get; } = new List<Session>();

        public List<(Asset Asset, AssetDeleteRequestDTO Reason)> DeletedAssets { get; } = new List<(Asset, AssetDeleteRequestDTO)>();

        public List<AppLogRequestDTO> AppLogs { get; } = new List<AppLogRequestDTO>();

        #endregion

        /// <summary>
        /// The unit group the app converts by formula (the app logic's ConversionUtils).
        /// </summary>
        public const int TemperatureUnitGroupID = 4;

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web);

        /// <summary>
        /// The state of the seed file. A firmware file there holds its OTAU header and the start of
        /// its image (the firmware version); the rest of the image, as long as the header gives it,
        /// is filled with zeros here.
        /// </summary>
        public static CloudState Load(string seedPath)
        {
            var state = JsonSerializer.Deserialize<CloudState>(File.ReadAllText(seedPath), JsonOptions);
            foreach (var file in state.Firmware.Select(f => f.File).Where(f => f?.firmwareContent != null))
            {
                var content = Convert.FromBase64String(file.firmwareContent);
                Array.Resize(ref content, Math.Max(content.Length, 16 + BinaryPrimitives.ReadInt32BigEndian(content.AsSpan(12))));
                file.firmwareContent = Convert.ToBase64String(content);
            }
            return state;
        }

        /// <summary>
        /// A copy of a stored object as another type of the same shape (e.g. a derived DTO), so a
        /// response can be changed without changing the state.
        /// </summary>
        public static T Copy<T>(object value)
        {
            return JsonSerializer.Deserialize<T>(JsonSerializer.Serialize(value, JsonOptions), JsonOptions);
        }

        public static int NextId(IEnumerable<int> ids)
        {
            return ids.DefaultIfEmpty(0).Max() + 1;
        }

        /// <summary>
        /// A new session of the user on the device: fresh tokens, valid for the seed's token lifetime.
        /// </summary>
        public Session StartSession(User user, string deviceUid)
        {
            var session = new Session
            {
                User = user,
                DeviceUid = deviceUid,
                AuthToken = Guid.NewGuid().ToString("N"),
                RefreshToken = Guid.NewGuid().ToString("N"),
                Expiration = DateTime.UtcNow.AddMinutes(TokenLifetimeMinutes)
            };
            Sessions.Add(session);
            return session;
        }

        public UserOrganizationResponseDTO GetOrganization(int organizationID)
        {
            var organization = Organizations.First(o => o.OrganizationID == organizationID);
            return new UserOrganizationResponseDTO
            {
                organizationID = organization.OrganizationID,
                organizationName = organization.OrganizationName,
                isPrivateOrgarnization = organization.IsPrivate
            };
        }

        public Asset FindAsset(int assetID)
        {
            return Assets.FirstOrDefault(a => a.AssetID == assetID);
        }

        public Sensor FindSensor(string sensorIdentifier, int sensorTypeID)
        {
            return Sensors.FirstOrDefault(s => string.Equals(s.SensorIdentifier, sensorIdentifier, StringComparison.OrdinalIgnoreCase) && s.SensorTypeID == sensorTypeID);
        }

        /// <summary>
        /// The measurement types of all sensor types' configuration profiles, each once.
        /// </summary>
        public IEnumerable<MeasurementTypeDTO> MeasurementTypes(int? configurationProfileID = null)
        {
            return PackageDrop.sensorTypes.SelectMany(t => t.configurationProfiles)
                .Where(p => configurationProfileID == null || p.configurationProfileID == configurationProfileID)
                .SelectMany(p => p.measurementTypes)
                .GroupBy(t => t.measurementTypeID).Select(g => g.First());
        }

        /// <summary>
        /// Worst state of the assets: an open alarm is critical, an open alert weak; with a
        /// measurement type, of that type's events only (a health parameter's state).
        /// </summary>
        public HealthStatusDTO Health(IEnumerable<int> assetIDs, string measurementTypeCode = null)
        {
            var open = EventLogs.Where(e => assetIDs.Contains(e.assetID) && e.isClosed != true && (measurementTypeCode == null || e.measurementTypeCode == measurementTypeCode))
                .Select(e => e.eventTypeID).ToList();
            return new HealthStatusDTO
            {
                healthCode = open.Contains(EventLogType.Alarms) ? AssetHealthStatus.Critical
                    : open.Contains(EventLogType.Alerts) ? AssetHealthStatus.Weak : AssetHealthStatus.Healthy
            };
        }

        /// <summary>
        /// The measurement types the firmware the sensor runs flags as health parameters (its
        /// details, as the app reads them too, FirmwareUtils); none for a firmware not listed.
        /// </summary>
        public HashSet<int> HealthParameterTypes(Sensor sensor)
        {
            return Firmware.Where(f => f.Summary.sensorType?.sensorTypeID == sensor?.SensorTypeID && f.Summary.firmwareVersion == sensor?.FirmwareVersion)
                .SelectMany(f => f.Details?.measurementTypes ?? Enumerable.Empty<FirmwareMeasurementTypeResponseDTO>())
                .Where(t => t.isHealthParameter).Select(t => t.measurementTypeID).ToHashSet();
        }

        /// <summary>
        /// The newest online firmware of the sensor's type above the version the sensor runs, as
        /// the update the app offers; none, when there is no such firmware (the app downloads the
        /// file of every update it is given, DownloadFirmwareUseCase).
        /// </summary>
        public FirmwareUpdateResponseDTO FirmwareUpdate(Sensor sensor)
        {
            var update = Firmware.Select(f => f.Summary)
                .Where(f => f.sensorType.sensorTypeID == sensor?.SensorTypeID && f.firmwareState == FirmwareState.Online && ParseVersion(f.firmwareVersion) > ParseVersion(sensor.FirmwareVersion))
                .OrderBy(f => ParseVersion(f.firmwareVersion)).LastOrDefault();
            return update == null ? null : new FirmwareUpdateResponseDTO { updateAvailable = true, updateFirmwareID = update.firmwareID, updateFirmwareVersion = update.firmwareVersion };
        }

        /// <summary>
        /// The sensor's subscription as the app reads it (DashboardMenuManager,
        /// ReplaceSensorUseCase): the basic one when it has none, and whether unused activation
        /// codes are left.
        /// </summary>
        public SensorActiveSubscriptionResponseDTO SubscriptionOf(Sensor sensor)
        {
            var subscription = Copy<SensorActiveSubscriptionResponseDTO>(sensor.Subscription ?? BasicSubscription);
            subscription.hasAvailableSubscriptions = ActivationCodes.Any(c => c.UsedFor == null);
            return subscription;
        }

        private static Version ParseVersion(string version)
        {
            return Version.TryParse(version, out var parsed) ? parsed : new Version();
        }

        /// <summary>
        /// A value stored in SI as the US customary unit of its group has it: temperature by its
        /// formula (the group the app converts so, its ConversionUtils), the others by the unit's
        /// rate, SI per unit.
        /// </summary>
        public object InUsCustomaryUnit(object value, int? measurementUnitGroupID)
        {
            if (!(value is double number) || measurementUnitGroupID == null)
            {
                return value;
            }
            if (measurementUnitGroupID == TemperatureUnitGroupID)
            {
                return number * 9 / 5 + 32;
            }
            var rate = MeasurementUnits.FirstOrDefault(g => g.measurementUnitGroup.measurementUnitGroupID == measurementUnitGroupID)?.measurementUnits
                .FirstOrDefault(u => u.measurementUnitStandard == MeasurementUnitStandard.Imperial)?.measurementUnitConversionRate;
            return rate > 0 ? number / (double)rate.Value : number;
        }

        /// <summary>
        /// Property values of an asset type, described as its package drop describes them.
        /// </summary>
        public List<AssetPropertyValueResponseDTO> PropertyValues(int assetTypeID, IEnumerable<AssetPropertyValueRequestDTO> values)
        {
            var properties = PackageDrop.assetTypes.FirstOrDefault(t => t.assetTypeID == assetTypeID)?.assetProperties ?? new List<PackageDropAssetPropertyDTO>();
            return values.Select(value =>
            {
                var property = properties.FirstOrDefault(p => p.assetPropertyType == value.assetPropertyType) ?? new PackageDropAssetPropertyDTO { assetPropertyType = value.assetPropertyType };
                return new AssetPropertyValueResponseDTO
                {
                    assetPropertyType = property.assetPropertyType,
                    assetPropertyName = property.assetPropertyName,
                    assetPropertyPrecision = property.assetPropertyPrecision,
                    measurementUnitGroup = property.measurementUnitGroup,
                    assetPropertySequenceNr = property.assetPropertySequenceNr,
                    assetPropertyDataType = property.assetPropertyDataType,
                    isEnabled = property.isEnabled,
                    assetPropertyValue = value.assetPropertyValue
                };
            }).OrderBy(p => p.assetPropertySequenceNr).ToList();
        }
    }

    public class Organization
    {
        public int OrganizationID { get; set; }

        public string OrganizationName { get; set; }

        public bool IsPrivate { get; set; }
    }

    public class User
    {
        public int UserID { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Email { get; set; }

        public bool IsSuperAdmin { get; set; }

        public UserRegistrationType UserRegistrationType { get; set; }

        public int OrganizationID { get; set; }

        /// <summary>
        /// Organizations the user has belonged to, the current one included.
        /// </summary>
        public List<int> OrganizationHistory { get; set; }

        public UserProfileResponseDTO Profile { get; set; }
    }

    public class AppVersion
    {
        public string Platform { get; set; }

        public string Version { get; set; }

        public string ApplicationUrl { get; set; }
    }

    /// <summary>
    /// A firmware as listed, its details and its file.
    /// </summary>
    public class Firmware
    {
        public FirmwareResponseDTO Summary { get; set; }

        public FirmwareDetailsResponseDTO Details { get; set; }

        public FirmwareFileResponseDTO File { get; set; }
    }

    public class Session
    {
        public User User { get; set; }

        public string DeviceUid { get; set; }

        public string AuthToken { get; set; }

        public string RefreshToken { get; set; }

        public DateTime Expiration { get; set; }
    }
    public class Plant
    {
        public int PlantID { get; set; }

        public string UniqueID { get; set; }

        public int OrganizationID { get; set; }

        public string PlantName { get; set; }

        public string PinNumber { get; set; }

        public int? IndustryTypeID { get; set; }

        public string Country { get; set; }

        public string City { get; set; }

        public string Address { get; set; }

        public string LocationLatitude { get; set; }

        public string LocationLongitude { get; set; }

        public string SiteIdentifier { get; set; }

        public T ToResponse<T>(CloudState state) where T : PlantResponseDTO, new()
        {
            return new T
            {
                plantID = PlantID,
                uniqueID = UniqueID,
                organization = state.GetOrganization(OrganizationID),
                plantName = PlantName,
                pinNumber = PinNumber,
                industryTypeID = IndustryTypeID,
                industryTypeName = state.PackageDrop.industryTypes.FirstOrDefault(i => i.industryTypeID == IndustryTypeID)?.industryTypeName,
                country = Country,
                city = City,
                address = Address,
                locationLatitude = LocationLatitude,
                locationLongitude = LocationLongitude,
                siteIdentifier = SiteIdentifier
            };
        }
    }

    public class AssetGroup
    {
        public int AssetGroupID { get; set; }

        public string AssetGroupName { get; set; }

        public int AssetGroupParentID { get; set; }

        public int OrganizationID { get; set; }
    }

    public class Asset
    {
        public int AssetID { get; set; }

        public string UniqueID { get; set; }

        public string AssetName { get; set; }

        public string SerialNumber { get; set; }

        public string Description { get; set; }

        public int AssetTypeID { get; set; }

        public int? ConfigurationProfileID { get; set; }

        public int? PlantID { get; set; }

        public int? AssetGroupID { get; set; }

        public int OrganizationID { get; set; }

        public string LocationLatitude { get; set; }

        public string LocationLongitude { get; set; }

        public DateTime CreatedOn { get; set; }

        public DateTime LastUpdatedOn { get; set; }

        /// <summary>
        /// When the newest measurement upload was taken; older uploads are refused.
        /// </summary>
        public DateTime? LastMeasurementOn { get; set; }

        public int? AssetResponsibleID { get; set; }

        public List<AssetPropertyValueRequestDTO> Properties { get; set; } = new List<AssetPropertyValueRequestDTO>();

        public List<AssetLabelResponseDTO> Labels { get; set; } = new List<AssetLabelResponseDTO>();

        public List<AssetPictureResponseDTO> Pictures { get; set; } = new List<AssetPictureResponseDTO>();

        /// <summary>
        /// Users who have the asset among their favourites.
        /// </summary>
        public List<int> FavouriteOf { get; set; } = new List<int>();

        /// <summary>
        /// The asset as the user sees it, with its plant, group, sensor, health and newest
        /// measurement of each type.
        /// </summary>
        public AssetExtendedResponseDTO ToResponse(CloudState state, User user)
        {
            var sensor = state.Sensors.FirstOrDefault(s => s.AssetID == AssetID);
            var healthParameters = state.HealthParameterTypes(sensor);
            var plant = state.Plants.FirstOrDefault(p => p.PlantID == PlantID);
            var assetType = state.PackageDrop.assetTypes.First(t => t.assetTypeID == AssetTypeID);
            return new AssetExtendedResponseDTO
            {
                assetID = AssetID,
                uniqueID = UniqueID,
                assetName = AssetName,
                serialNumber = SerialNumber,
                description = Description,
                configurationProfileID = ConfigurationProfileID,
                assetType = new AssetTypeDTO { assetTypeID = assetType.assetTypeID, assetTypeName = assetType.assetTypeName },
                plantID = PlantID,
                plantName = plant?.PlantName,
                siteIdentifier = plant?.SiteIdentifier,
                isFavourite = FavouriteOf.Contains(user.UserID),
                createdOn = CreatedOn,
                lastUpdatedOn = LastUpdatedOn,
                organization = state.GetOrganization(OrganizationID),
                locationLatitude = LocationLatitude,
                locationLongitude = LocationLongitude,
                healthStatus = state.Health(new[] { AssetID }),
                lastSyncTimeStamp = LastMeasurementOn,
                sensorTypeID = sensor?.SensorTypeID ?? 0,
                sensorIdentifier = sensor?.SensorIdentifier,
                // No group is 0, as the app reads it (TransferAssetViewModel, AssetListViewModel).
                assetGroupID = AssetGroupID ?? 0,
                assetGroupName = state.AssetGroups.FirstOrDefault(g => g.AssetGroupID == AssetGroupID)?.AssetGroupName,
                assetResponsibleID = AssetResponsibleID,
                assetResponsibleName = state.Users.FirstOrDefault(u => u.UserID == AssetResponsibleID)?.UserName,
                assetProperties = state.PropertyValues(AssetTypeID, Properties),
                labels = Labels,
                assetPictures = Pictures,
                firmwareUpdate = state.FirmwareUpdate(sensor),
                measurements = state.MeasurementTypes(ConfigurationProfileID)
                    .Select(type => (type, last: state.Measurements.Where(m => m.AssetID == AssetID && m.MeasurementTypeCode == type.measurementTypeCode).OrderBy(m => m.Created).LastOrDefault()))
                    .Where(t => t.last != null)
                    .Select(t => new AssetMeasurementResponseDTO
                    {
                        measurementTypeID = t.type.measurementTypeID,
                        measurementTypeCode = t.type.measurementTypeCode,
                        measurementTypeName = t.type.measurementTypeName,
                        measurementTypePrecision = t.type.measurementTypePrecision,
                        measurementTypeSequenceNo = t.type.measurementTypeSequenceNo,
                        measurementTypeUnitGroupID = t.type.measurementUnitGroup?.measurementUnitGroupID,
                        measurementTypeUnitGroupName = t.type.measurementUnitGroup?.measurementUnitGroupName,
                        timeStamp = t.last.Created,
                        measurementValue = t.last.TypedValue,
                        isVisible = true,
                        isHealthParameter = healthParameters.Contains(t.type.measurementTypeID),
                        healthStatus = healthParameters.Contains(t.type.measurementTypeID) ? state.Health(new[] { AssetID }, t.type.measurementTypeCode) : null
                    }).ToList(),
                sensor = sensor?.ToDetails(state) ?? new SensorDetailsResponseDTO()
            };
        }
    }

    public class Sensor
    {
        public string SensorIdentifier { get; set; }

        public int SensorTypeID { get; set; }

        public string FirmwareVersion { get; set; }

        public string Revision { get; set; }

        /// <summary>
        /// The asset the sensor is commissioned to, if any.
        /// </summary>
        public int? AssetID { get; set; }

        public DateTime? CommissioningDate { get; set; }

        public List<SensorPropertyValueResponseDTO> Properties { get; set; } = new List<SensorPropertyValueResponseDTO>();

        public List<SensorFeatureValueSimpleResponseDTO> Features { get; set; } = new List<SensorFeatureValueSimpleResponseDTO>();

        public SensorActiveSubscriptionResponseDTO Subscription { get; set; }

        /// <summary>
        /// As the app sends it (encrypted).
        /// </summary>
        public string PassKey { get; set; }

        public SensorDetailsResponseDTO ToDetails(CloudState state)
        {
            return new SensorDetailsResponseDTO
            {
                sensorIdentifier = SensorIdentifier,
                hardware = new HardwareRevisionResponseDTO { hardwareRevisionName = Revision },
                firmwareVersion = FirmwareVersion,
                commissioningDate = CommissioningDate,
                features = Features,
                properties = Properties,
                subscription = state.SubscriptionOf(this)
            };
        }

        /// <summary>
        /// Whether the sensor has a subscription other than the basic (free) one, in its period:
        /// the measurement values over a period are for such sensors only.
        /// </summary>
        public bool IsSubscribed(DateTime now)
        {
            return Subscription != null && !Subscription.isBasicSubscription && Subscription.startDate <= now && !(Subscription.endDate <= now);
        }

        public void Decommission()
        {
            AssetID = null;
            CommissioningDate = null;
        }
    }

    public class ActivationCode
    {
        public string Code { get; set; }

        public SubscriptionLevelDTO SubscriptionLevel { get; set; }

        public int Months { get; set; }

        /// <summary>
        /// The sensor the code was used for; a code is good once.
        /// </summary>
        public string UsedFor { get; set; }
    }

    /// <summary>
    /// One value of one measurement type of an asset.
    /// </summary>
    public class Measurement
    {
        public int AssetID { get; set; }

        public string MeasurementTypeCode { get; set; }

        public string Value { get; set; }

        public DateTime Created { get; set; }

        /// <summary>
        /// The value as a number where it is one.
        /// </summary>
        public object TypedValue => double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ? number : Value;
    }

    public class Product
    {
        public string SerialNumber { get; set; }

        public List<KeyValueResponseDTO> ProductInfo { get; set; } = new List<KeyValueResponseDTO>();

        public List<SparePartItemDTO> SpareParts { get; set; } = new List<SparePartItemDTO>();

        /// <summary>
        /// Nameplate values an asset with this serial number starts with.
        /// </summary>
        public List<AssetPropertyValueRequestDTO> Nameplate { get; set; } = new List<AssetPropertyValueRequestDTO>();
    }
}
