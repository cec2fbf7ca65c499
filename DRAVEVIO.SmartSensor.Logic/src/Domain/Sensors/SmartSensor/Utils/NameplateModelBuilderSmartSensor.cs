/*
 * Builds smart sensor nameplate edit models and the property data sent back to the server, adding
 * bearing manufacturer, sealed-flag, shaft-height and motor-type handling on top of the base
 * builder. When models are built, each bearing entry gets manufacturer and bearing-number menus
 * from PackageDrop and a sealed flag that is either read from stored data or suggested from the
 * bearing catalogue. A change handler on each bearing model re-suggests that flag when
 * SelectedType changes. On the way back, the base result is extended with manufacturer, sealed and
 * rotation-type properties taken from the edited models and the input nameplate, and group filters
 * narrow which template properties count as mandatory, optional or regreasing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils
{
    /// <summary>
    /// For Smart Sensor bearings and sensors we need to send bearing's manufacturer in separate assetproperty that is stored directly in asset, not in Measurement point
    /// </summary>
    public class NameplateModelBuilderSmartSensor : NameplateModelBuilderBase
    {
        public NameplateModelBuilderSmartSensor(ILocalization localization) : 
            base(DataModels.Models.SensorTypeKey.SmartSensor, localization)
        {
        }

        public NameplateModelBuilderSmartSensor(ILocalization localization, SensorTypeKey sensorType) :
           base(sensorType, localization)
        {

        }

        public override NameplateData BuildUpdatedNameplateDataForServer(IEnumerable<NameplateModel> nameplateModels, NameplateData nameplate, bool includeExtras)
        {
            var nameplateData = base.BuildUpdatedNameplateDataForServer(nameplateModels, nameplate, includeExtras);

            // When includeExtras is false the base result is returned untouched.
            if (includeExtras)
            {
                // Both manufacturer properties are added even when no matching bearing model
                // exists; their value is then null.
                nameplateData.Add(BuildManufacturerProperty("Nameplate_DS_Manufacturer", "Nameplate_DSBearing", nameplateModels));
                nameplateData.Add(BuildManufacturerProperty("Nameplate_NDS_Manufacturer", "Nameplate_NDSBearing", nameplateModels));

                // Unlike the manufacturer entries, a sealed entry is added only when the bearing
                // model is present.
                AddBearingSealedProperty(nameplateData, nameplateModels, "Nameplate_DSBearing", "Greasing_IsBearingSealed");
                AddBearingSealedProperty(nameplateData, nameplateModels, "Nameplate_NDSBearing", "Greasing_IsBearingSealedNDS");

                // The rotation type comes from the incoming nameplate, not from the edited models.
                AddMotorTypeProperty(nameplateData, nameplate);
            }
            return nameplateData;
        }

        protected override NameplateModel BuildNameplateModel(PackageDropAssetProperty templateProp, NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels = null)
        {
            var model = base.BuildNameplateModel(templateProp, nameplate);

            switch (templateProp.AssetPropertyType)
            {
                case "Nameplate_DSBearing":
                    UpdateBearingNameplateModel(model, nameplate, templateProp.AssetPropertyType, "Nameplate_DS_Manufacturer", "Greasing_IsBearingSealed");
                    break;
                case "Nameplate_NDSBearing":
                    UpdateBearingNameplateModel(model, nameplate, templateProp.AssetPropertyType, "Nameplate_NDS_Manufacturer", "Greasing_IsBearingSealedNDS");
                    break;
                case "Nameplate_ShaftHeight":
                    // The motor standard is looked up in the stored nameplate first, then in the
                    // models' item values, ending as an empty string if neither has it.
                    string selectedMotorStandard = GetValueOrDefault("MotorClass", nameplate, "");
                    if (string.IsNullOrEmpty(selectedMotorStandard))
                    {
                        selectedMotorStandard = GetValueOrDefault("MotorClass", nameplateModels, "");
                    }
                    // Keeps only suggestions tied to the selected standard, parsed to doubles and
                    // sorted ascending; with suggestions 100 and 90 linked to "IEC" and 4 linked
                    // to "NEMA", an "IEC" motor gets 90, 100. The query is null only when
                    // SuggestedValues is null, and the model then keeps its base lists.
                    var shaftHeightSearch = templateProp.SuggestedValues?.Where(p => p.RelatedProperties?.Any(q => selectedMotorStandard.Equals(q.AssetPropertyValue)) == true).Select(p => ParseUtils.ParseDouble(p.Value?.ToString())).OrderBy(p => p);
                    if (shaftHeightSearch != null)
                    {
                        model.ItemList = shaftHeightSearch.Select(v => new MenuItemModel(v.ToString())).ToList<IMenuItemModel>();
                        double shaftHeight = ParseUtils.ParseDouble(GetValueOrDefault("Nameplate_ShaftHeight", nameplate, ""));
                        // A stored height outside the filtered list is cleared, so a stored 112
                        // against the list 90, 100 becomes empty.
                        model.ItemValue = shaftHeightSearch.Contains(shaftHeight) ? shaftHeight.ToString() : string.Empty;
                    }

                    break;
            }

            return model;
        }

        protected override bool IsMandatoryProperty(PackageDropAssetProperty p)
        {
            // Manufacturer properties are never mandatory here, and a property must also belong to
            // one of the motor groups.
            return base.IsMandatoryProperty(p) && !IsMandatoryException(p) && ContainsAnyGroups(p, new string[] { "MotorDetails", "MotorNameplateDetails" });
        }

        protected override bool IsOptionalProperty(PackageDropAssetProperty p)
        {
            return base.IsOptionalProperty(p) && ContainsAnyGroups(p, new string[] { "MotorDetails", "MotorNameplateDetails" });
        }

        protected override bool IsRegreasingProperty(PackageDropAssetProperty p)
        {
            // Regreasing properties must additionally be in the greasing group.
            return base.IsRegreasingProperty(p) && ContainsAnyGroups(p, new string[] { "MotorGreasingDetails" });
        }

        private AssetPropertyResponse BuildManufacturerProperty(string manufacturerType, string bearingType, IEnumerable<NameplateModel> nameplateModels)
        {
            // Name and unit group come from the asset type template by type; the value is the
            // manufacturer chosen on the bearing model's SelectedType.
            return new AssetPropertyResponse
            {
                AssetPropertyName = AssetTypeProperties.FirstOrDefault(p => p.AssetPropertyType.Equals(manufacturerType))?.AssetPropertyName,
                AssetPropertyType = manufacturerType,
                AssetPropertyValue = nameplateModels.FirstOrDefault(a => a.PropertyType.Equals(bearingType))?.SelectedType,
                MeasurementUnitGroup = AssetTypeProperties.FirstOrDefault(p => p.AssetPropertyType.Equals(manufacturerType))?.MeasurementUnitGroup,
            };
        }

        private void AddBearingSealedProperty(NameplateData nameplateData, IEnumerable<NameplateModel> nameplateModels, string bearingType, string assetPropertyType)
        {
            var selectedBearing = nameplateModels.FirstOrDefault(a => a.PropertyType.Equals(bearingType));
            var bearingSealedProperty = AssetTypeProperties.FirstOrDefault(p => p.AssetPropertyType.Equals(assetPropertyType));
            
            if (selectedBearing != null)
            {
                // The flag is sent as "1" or "0", the form the sealed parsing in
                // UpdateBearingNameplateModel also accepts.
                nameplateData.Add(new AssetPropertyResponse
                {
                    AssetPropertyName = bearingSealedProperty?.AssetPropertyName,
                    AssetPropertyType = assetPropertyType,
                    AssetPropertyValue = Convert.ToInt16(selectedBearing.IsSealed).ToString(),
                    MeasurementUnitGroup = bearingSealedProperty?.MeasurementUnitGroup
                });
            }
        }

        private void AddMotorTypeProperty(NameplateData nameplateData, NameplateData nameplateInput)
        {
            var motorType = nameplateInput.FirstOrDefault(p => p.AssetPropertyType == "ShaftRotationType");
            if (motorType != null)
            {
                nameplateData.Add(motorType);
            }
        }

        private void UpdateBearingNameplateModel(NameplateModel model, NameplateData nameplate, string bearingPropertyType, string manufacturerPropertyType, string assetPropertyType)
        {
            // Ordering by Label != "Unknown" puts "Unknown" first because false sorts before true;
            // the rest are alphabetical, so "Zeta", "Unknown", "Alpha" become Unknown, Alpha,
            // Zeta.
            model.TypeList = PackageDrop.Manufacturers.Select(m => new MenuItemModel(m.ManufacturerName) as IMenuItemModel)?.
                OrderBy(t => t.Label != "Unknown").ThenBy(p => p.Label)?.ToList();
            // Without a stored manufacturer the selection defaults to "Unknown", which is listed
            // first in TypeList.
            model.SelectedType = GetValueOrDefault(manufacturerPropertyType, nameplate, "Unknown");

            // ItemList stays null when the package has no bearing list.
            model.ItemList = PackageDrop.Bearings?.Select(b => new MenuItemModel(b.BearingNo) as IMenuItemModel).
                 OrderBy(i => i.Label).ToList();

            // A stored sealed flag takes priority over the suggestion, but only if it parses as
            // "true" or "false" or is "0" or "1"; any other text falls back to the suggestion.
            var bearingSealed = GetValueOrDefault(assetPropertyType, nameplate, null);
            bool parsedValue;
            if (bearingSealed != null && bool.TryParse(bearingSealed, out parsedValue))
            {
                model.IsSealed = parsedValue;
            }
            else if (bearingSealed == "0" || bearingSealed == "1")
            {
                model.IsSealed = bearingSealed == "1";
            }
            else
            {
                model.IsSealed = GetSuggestedSealedValue(model, nameplate, bearingPropertyType);
            }

            // The handler closes over the nameplate passed in, so the suggestion always uses the
            // stored bearing number rather than the model's current item; any stored or user-set
            // sealed flag is overwritten each time SelectedType changes.
            model.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName.Equals(nameof(NameplateModel.SelectedType)))
                {
                    model.IsSealed = GetSuggestedSealedValue(model, nameplate, bearingPropertyType);
                }
            };
        }

        /// <summary>
        /// Walks stored bearing number, catalogue bearing, manufacturer ID and that manufacturer's
        /// entry for the bearing; if any step finds nothing the result is true, so only a complete
        /// match can yield false.
        /// </summary>
        private bool GetSuggestedSealedValue(NameplateModel model, NameplateData nameplate, string bearingPropertyType)
        {
            bool sealedValue = true;
            var bearingNo = GetValueOrDefault(bearingPropertyType, nameplate, null);
            if (bearingNo == null)
            {
                return sealedValue;
            }

            var bearing = PackageDrop.Bearings?.FirstOrDefault(b => b.BearingNo == bearingNo);
            if (bearing == null)
            {
                return sealedValue;
            }

            var manufacturerID = PackageDrop.Manufacturers?.FirstOrDefault(m => m.ManufacturerName == model.SelectedType)?.ManufacturerID;
            if (!manufacturerID.HasValue)
            {
                return sealedValue;
            }

            var bearingDetails = bearing.Manufacturers?.FirstOrDefault(m => m.ManufacturerID == manufacturerID);
            if (bearingDetails == null)
            {
                return sealedValue;
            }
            return bearingDetails.BearingSealed;
        }

        private bool IsMandatoryException(PackageDropAssetProperty property)
        {
            // These are the two manufacturer property types that IsMandatoryProperty excludes.
            return property.AssetPropertyType.Equals("Nameplate_DS_Manufacturer") ||
                property.AssetPropertyType.Equals("Nameplate_NDS_Manufacturer");
        }

        private string GetValueOrDefault(string propertyType, IEnumerable<NameplateModel> nameplateModels, string defaultValue = "")
        {
            // Here an empty item value counts as missing and yields the default.
            var value = nameplateModels?.FirstOrDefault(x => x.PropertyType.Equals(propertyType))?.ItemValue;
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        private string GetValueOrDefault(string propertyType, NameplateData nameplate, string defaultValue = "")
        {
            // Only a missing entry or null value falls back here; an empty string is returned as
            // it is, unlike the model overload.
            return nameplate?.FirstOrDefault(p => p.AssetPropertyType == propertyType)?.AssetPropertyValue ?? defaultValue;
        }

        /// <summary>
        /// Returns true on the first group found and false when no items are given.
        /// </summary>
        private bool ContainsAnyGroups(PackageDropAssetProperty property, params string[] items)
        {
            var result = false;
            foreach (var item in items)
            {
                if (property.AssetPropertyGroups.Contains(item))
                {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }
}
