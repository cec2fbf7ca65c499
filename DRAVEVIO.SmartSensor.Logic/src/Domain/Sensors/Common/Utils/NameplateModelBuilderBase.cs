/*
 * Builds editable nameplate field models for one sensor asset type, and writes edited field values
 * back into nameplate data. Each async build method first loads shared state once: the first
 * package drop from the local repository, the asset type matching the sensor type key, and the
 * measurement unit helper. It then keeps only properties supported by the given firmware, filters
 * them with a mandatory, optional or regreasing predicate, and maps each to a model carrying the
 * displayed value, unit choices and validation data. The reverse methods convert model values from
 * the selected unit into metric before storing them.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils
{
    /// <summary>
    /// Subclasses can override the virtual builders and predicates to tune which fields appear and
    /// how they are built. The shared private helpers keep unit conversion consistent in both
    /// directions.
    /// </summary>
    public abstract class NameplateModelBuilderBase : INameplateModelBuilder
    {
        private readonly SensorTypeKey _sensorTypeKey;
        private readonly ILocalization _localization;
        /// <summary>
        /// Not readonly because InitializeAsync assigns it. It stays null until an async build
        /// method has run, so ResetNameplateItemValue and the model creation helpers depend on that
        /// call order.
        /// </summary>
        private MeasurementUnitUtils _measurementUnitUtils;

        public NameplateModelBuilderBase(SensorTypeKey sensorTypeKey, ILocalization localization)
        {
            _sensorTypeKey = sensorTypeKey;
            _localization = localization;
        }

        /// <summary>
        /// Mandatory fields are properties that are both mandatory and enabled, taken from the
        /// firmware-supported list. They keep the AssetPropertySequenceNr order set in
        /// InitializeAsync.
        /// </summary>
        public virtual async Task<IEnumerable<NameplateModel>> BuildMandatoryParametersAsync(NameplateData nameplate, string firmwareVersion)
        {
            await InitializeAsync();
            return (await GetSupportedPropertiesByFwVersionAsync(firmwareVersion))
                .Where(p => IsMandatoryProperty(p))
                .Select(p => BuildNameplateModel(p, nameplate))
                .ToList();
        }

        /// <summary>
        /// The base BuildNameplateModel ignores nameplateModels. The parameter is passed through so
        /// overrides can use the already built mandatory models.
        /// </summary>
        public virtual async Task<IEnumerable<NameplateModel>> BuildOptionalParametersAsync(NameplateData nameplate, string firmwareVersion, IEnumerable<NameplateModel> nameplateModels = null)
        {
            await InitializeAsync();
            return (await GetSupportedPropertiesByFwVersionAsync(firmwareVersion))
                .Where(p => IsOptionalProperty(p))
                .Select(p => BuildNameplateModel(p, nameplate, nameplateModels))
                .ToList();
        }

        /// <summary>
        /// Regreasing fields include every enabled property, so mandatory and optional properties
        /// both appear here.
        /// </summary>
        public virtual async Task<IEnumerable<NameplateModel>> BuildRegreasingParametersAsync(NameplateData nameplate, string firmwareVersion)
        {
            await InitializeAsync();
            return (await GetSupportedPropertiesByFwVersionAsync(firmwareVersion))
                .Where(p => IsRegreasingProperty(p))
                .Select(p => BuildNameplateModel(p, nameplate))
                .ToList();
        }

        /// <summary>
        /// Mutates the given nameplate in place and returns the same instance, or null when it is
        /// null. Each model updates only the first entry with the same property type. Models with
        /// no matching entry are skipped, and a conversion that yields an empty string stores null.
        /// </summary>
        public virtual NameplateData BuildUpdatedNameplateDataForSensor(NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels)
        {
            if (nameplateModels != null)
            {
                foreach (var nameplateModel in nameplateModels)
                {
                    var assetProp = nameplate?.FirstOrDefault(p => p.AssetPropertyType == nameplateModel.PropertyType);
                    if (assetProp != null)
                        assetProp.AssetPropertyValue = GetConvertedItemValue(nameplateModel, MeasurementUnitStandard.Metric);
                }
            }
            return nameplate;
        }

        /// <summary>
        /// The base version ignores nameplate and includeExtras. It builds a fresh collection with
        /// one entry per model, each value converted to metric. A null nameplateModels throws from
        /// Select.
        /// </summary>
        public virtual NameplateData BuildUpdatedNameplateDataForServer(IEnumerable<NameplateModel> nameplateModels, NameplateData nameplate, bool includeExtras)
        {
            var localNameplate = new NameplateData();
            localNameplate.AddRange(nameplateModels.Select(n => CreateAssetProperty(n)));
            return localNameplate;
        }

        /// <summary>
        /// The value is stored exactly as passed, with no unit conversion or formatting. An unknown
        /// property type key yields an empty collection.
        /// </summary>
        public virtual async Task<NameplateData> BuildNameplateDataItemForServerAsync(string assetPropertyTypeKey, string value)
        {
            await InitializeAsync();
            var localNameplate = new NameplateData();
            localNameplate.AddRange(AssetTypeProperties
                                        .Where(p => p.AssetPropertyType == assetPropertyTypeKey)
                                        .Select(n => CreateAssetPropertyItem(n, value)));
            return localNameplate;
        }

        /// <summary>
        /// Recomputes the displayed value from the stored metric value. It converts into the unit
        /// standard of the model's currently selected unit, so switching unit symbols re-expresses
        /// the same quantity. If no template property matches, the call does nothing.
        /// </summary>
        public virtual void ResetNameplateItemValue(NameplateModel nameplate, AssetPropertyResponse assetProp)
        {
            if (nameplate == null || assetProp == null)
                return;

            var templateProp = AssetTypeProperties.FirstOrDefault(p => p.AssetPropertyType == nameplate.PropertyType);
            if (templateProp != null)
            {
                var groupId = templateProp.MeasurementUnitGroup?.MeasurementUnitGroupID;
                var unitStandard = _measurementUnitUtils.GetUnitStandard(groupId, nameplate.SelectedType);
                nameplate.ItemValue = GetValueToBeDisplayed(assetProp, templateProp, unitStandard);
            }
        }

        /// <summary>
        /// Looks at all enabled, non-mandatory properties without the firmware filter. It can
        /// therefore return true even when BuildOptionalParametersAsync would return no fields for
        /// a given firmware. It throws if no async build has initialized AssetTypeProperties.
        /// </summary>
        public virtual bool HasOptionalFields()
        {
            return AssetTypeProperties.Where(p => !p.IsMandatory && p.IsEnabled).Any();
        }

        #region Protected

        protected virtual NameplateModel BuildNameplateModel(PackageDropAssetProperty templateProp, NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels = null)
        {
            // A null nameplate or a missing entry gives a null assetProp. The model is then built
            // from the template alone, with an empty or null displayed value.
            var assetProp = nameplate?.FirstOrDefault(p => p.AssetPropertyType == templateProp.AssetPropertyType);
            return CreateNameplateModel(templateProp, assetProp);
        }

        protected virtual bool IsMandatoryProperty(PackageDropAssetProperty p)
        {
            return p.IsMandatory && p.IsEnabled;
        }

        protected virtual bool IsOptionalProperty(PackageDropAssetProperty p)
        {
            return !p.IsMandatory && p.IsEnabled;
        }

        protected virtual bool IsRegreasingProperty(PackageDropAssetProperty p)
        {
            return p.IsEnabled;
        }

        /// <summary>
        /// Only the first model with the matching property type is changed. When none matches, the
        /// call does nothing.
        /// </summary>
        protected virtual void SetMaxInputLength(IEnumerable<NameplateModel> nameplateModels, string propertyType, int maxInputLenght)
        {
            var nameplateModel = nameplateModels.FirstOrDefault(p => p.PropertyType == propertyType);
            if (nameplateModel != null)
            {
                nameplateModel.MaxLength = maxInputLenght;
            }
        }

        protected virtual void SetItemMessage(IEnumerable<NameplateModel> nameplateModels, string propertyType, string messageId)
        {
            var nameplateModel = nameplateModels.FirstOrDefault(p => p.PropertyType == propertyType);
            if (nameplateModel != null)
            {
                // The message is resolved through localization at the time of the call, not stored
                // as an id.
                nameplateModel.ItemMessage = _localization.GetString(messageId);
            }
        }

        protected PackageDrop PackageDrop { get; private set; }
        public IEnumerable<PackageDropAssetProperty> AssetTypeProperties { get; private set; }

        #endregion

        #region Private

        /// <summary>
        /// The PackageDrop null check is the only load guard. If the repository returns no package
        /// drop, PackageDrop stays null, and every later call repeats the load and recreates the
        /// unit helper.
        /// </summary>
        private async Task InitializeAsync()
        {
            if (PackageDrop == null)
            {
                var packageDrop = await new PackageDropRepository().GetAllAsync();
                PackageDrop = packageDrop?.FirstOrDefault();
                var assetType = PackageDrop?.AssetTypes?.FirstOrDefault(a => a.AssetTypeID == _sensorTypeKey.AssetType);
                // Sorting by sequence number fixes the field order for every builder. Falling back
                // to an empty list when the asset type is absent keeps the later Where calls from
                // throwing.
                AssetTypeProperties = assetType?.AssetProperties != null ? assetType?.AssetProperties.OrderBy(a => a.AssetPropertySequenceNr).ToList() : new List<PackageDropAssetProperty>();

                _measurementUnitUtils = await MeasurementUnitUtils.CreateAsync();
            }
        }

        private AssetPropertyResponse CreateAssetProperty(NameplateModel nameplateModel)
        {
            // Converts from the model's selected unit into metric, so the server always receives
            // metric values.
            AssetPropertyResponse assetProperty = new AssetPropertyResponse
            {
                AssetPropertyName = nameplateModel.TypeTitle,
                AssetPropertyType = nameplateModel.PropertyType,
                AssetPropertyValue = GetConvertedItemValue(nameplateModel, MeasurementUnitStandard.Metric),
                MeasurementUnitGroup = nameplateModel.UnitGroup
            };
            return assetProperty;
        }

        private AssetPropertyResponse CreateAssetPropertyItem(PackageDropAssetProperty property, string value)
        {
            AssetPropertyResponse assetProperty = new AssetPropertyResponse
            {
                AssetPropertyName = property.AssetPropertyName,
                AssetPropertyType = property.AssetPropertyType,
                MeasurementUnitGroup = property.MeasurementUnitGroup,
                AssetPropertyValue = value
            };
            return assetProperty;
        }

        private NameplateModel CreateNameplateModel(PackageDropAssetProperty templateProp, AssetPropertyResponse assetProp)
        {
            // The type list is built before the initializer because SelectedType is chosen from
            // it.
            var typeList = BuildTypeList(templateProp);
            NameplateModel nameplateModel = new NameplateModel
            {
                PropertyType = templateProp.AssetPropertyType,
                TypeTitle = templateProp.AssetPropertyName,
                UnitGroup = templateProp.MeasurementUnitGroup,
                DataType = NameplateDataTypeConverter.ToNameplateDataType(templateProp.AssetPropertyDataType),
                ItemValue = GetValueToBeDisplayed(assetProp, templateProp),
                ItemList = BuildItemList(templateProp),
                TypeList = typeList,
                SelectedType = GetSelectedType(templateProp, typeList),
                IsMandatory = templateProp.IsMandatory,
                ValidationExpression = templateProp.ValidationExpression,
                ValidationDescription = templateProp.ValidationDescription
            };
            return nameplateModel;
        }

        private string GetValueToBeDisplayed(AssetPropertyResponse assetProp, PackageDropAssetProperty templateProp, MeasurementUnitStandard? targetStandard = null)
        {
            // Only "Decimal" properties are unit-converted and formatted. All other data types
            // return the stored text unchanged.
            if (templateProp.AssetPropertyDataType == "Decimal")
            {
                // The conversion goes from Metric into targetStandard. When targetStandard is
                // null, the default standard of the unit group is used.
                string convertedValue = _measurementUnitUtils.GetConvertedValue(assetProp?.AssetPropertyValue, templateProp.MeasurementUnitGroup?.MeasurementUnitGroupID, targetStandard, MeasurementUnitStandard.Metric);
                // A null conversion result becomes an empty string, which fails to parse and is
                // returned as an empty string. A parsed value is rendered with the property's
                // precision, which defaults to 0 when absent.
                return GetFormatedValue(convertedValue ?? string.Empty, templateProp?.AssetPropertyDataType ?? string.Empty, templateProp?.AssetPropertyPrecision ?? 0);
            }
            return assetProp?.AssetPropertyValue;
        }

        private string GetFormatedValue(string property, string propertyType, int precision)
        {
            // "String" types and text that does not parse as a double pass through untouched.
            // Output uses the invariant culture, so the decimal separator is always a period
            // whatever the device locale.
            if (propertyType.CompareTo("String") != 0 && (ParseUtils.TryParseDouble(property, out double value)))
            {
                var format = AssetUtils.CreateFormatForPrecision(precision);
                return value.ToString(format, CultureInfo.InvariantCulture);
            }
            return property;
        }

        private string GetConvertedItemValue(NameplateModel nameplateModel, MeasurementUnitStandard unitStandard)
        {
            if (nameplateModel == null)
                return default;
            // The model's selected unit symbol determines the source standard. If the helper is
            // uninitialized or the standard is unknown, the raw item value is kept without
            // conversion.
            var selectedStandard = _measurementUnitUtils?.GetUnitStandard(nameplateModel.UnitGroup?.MeasurementUnitGroupID, nameplateModel.SelectedType);
            string convertedValue = selectedStandard != null ? _measurementUnitUtils.GetConvertedValue(nameplateModel.ItemValue, nameplateModel.UnitGroup?.MeasurementUnitGroupID, unitStandard, selectedStandard.Value) : nameplateModel.ItemValue;
            // Empty text is normalised to null, the default for a string.
            return string.IsNullOrEmpty(convertedValue) ? default : convertedValue;
        }

        private List<IMenuItemModel> BuildItemList(PackageDropAssetProperty templateProp)
        {
            var list = templateProp.AvailableValues?.Select(a => new MenuItemModel(a.Value)).ToList<IMenuItemModel>();
            // A missing or empty set of available values yields null rather than an empty list.
            return list != null && list.Any() ? list : null;
        }

        /// <summary>
        /// Produces one entry per unit symbol in the property's measurement unit group. It returns
        /// null when the group is not known to the unit helper or has no units.
        /// </summary>
        private List<IMenuItemModel> BuildTypeList(PackageDropAssetProperty templateProp)
        {
            var groupId = templateProp.MeasurementUnitGroup?.MeasurementUnitGroupID;
            var group = _measurementUnitUtils.GetUnitGroups().FirstOrDefault(u => u.MeasurementUnitGroupID == groupId);
            if (group == null)
                return null;

            var units = group.MeasurementUnits;
            if (units == null)
                return null;

            return units.Select(p => new MenuItemModel(p.MeasurementUnitSymbol)).Cast<IMenuItemModel>().ToList();
        }

        /// <summary>
        /// Prefers the group's default unit symbol and otherwise falls back to the first listed
        /// unit. For example, with list ["mm", "in"] and default "in", the result is "in". With
        /// default "cm", which is not listed, the result is "mm".
        /// </summary>
        private string GetSelectedType(PackageDropAssetProperty templateProp, List<IMenuItemModel> typeList)
        {
            if (typeList == null)
                return null;

            var groupId = templateProp.MeasurementUnitGroup?.MeasurementUnitGroupID;
            string defaultUnitSymbol = _measurementUnitUtils.GetUnitSymbol(groupId);
            var defaultUnit = typeList.FirstOrDefault(t => t.Label == defaultUnitSymbol);

            return defaultUnit?.Label ?? typeList.FirstOrDefault()?.Label;
        }

        private async Task<IEnumerable<PackageDropAssetProperty>> GetSupportedPropertiesByFwVersionAsync(string firmwareVersion)
        {
            // Firmware details are fetched on every build call. Support is checked per property
            // type key, so unsupported properties are dropped before any predicate runs.
            FirmwareDetailsResponse firmwareDetails = await FirmwareUtils.GetFirmwareDetailsAsync(_sensorTypeKey.SensorType, firmwareVersion);
            return AssetTypeProperties.Where(p => FirmwareUtils.IsAssetPropertySupported(firmwareDetails, p.AssetPropertyType));
        }

        #endregion
    }
}
