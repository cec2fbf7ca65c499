/*
 * Contract that turns NameplateData into editable NameplateModel lists for a firmware version,
 * grouped as mandatory, optional and regreasing parameters. It folds edited models back into
 * NameplateData, with separate builds for the sensor and for the server. It also exposes asset
 * type properties, builds a single server item from a property key and value, and resets one
 * model's value from an asset property.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface INameplateModelBuilder
    {
        Task<IEnumerable<NameplateModel>> BuildMandatoryParametersAsync(NameplateData nameplate, string firmwareVersion);
        Task<IEnumerable<NameplateModel>> BuildOptionalParametersAsync(NameplateData nameplate, string firmwareVersion, IEnumerable<NameplateModel> nameplateModels = null);
        Task<IEnumerable<NameplateModel>> BuildRegreasingParametersAsync(NameplateData nameplate, string firmwareVersion);
        NameplateData BuildUpdatedNameplateDataForSensor(NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels);
        NameplateData BuildUpdatedNameplateDataForServer(IEnumerable<NameplateModel> nameplateModels, NameplateData nameplate, bool includeExtras = true);
        bool HasOptionalFields();
        IEnumerable<PackageDropAssetProperty> AssetTypeProperties { get; }
        Task<NameplateData> BuildNameplateDataItemForServerAsync(string assetPropertyTypeKey, string value);
        void ResetNameplateItemValue(NameplateModel nameplate, AssetPropertyResponse assetProp);
    }
}
