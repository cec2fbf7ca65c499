using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Service.Apis;
using AutoMapper;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    /// <summary>
    /// Provides all the methods of AssetType Related api's calling
    /// </summary>
    public class AssetTypeApi : BaseApi<Network.Service.Apis.IAssetTypeApi>
    {
        /// <summary>
        /// Gets a listing of asset types setup in the app database.
        /// </summary>
        /// <returns>The asset types.</returns>
        public static IApiCall<List<AssetType>>GetAssetTypes()
        {
            // Maps the whole server list to app asset types, relying on the AssetTypeDTO entry in
            // AssetTypeApiProfile.
            return CreateApiCall(async () => Map<List<AssetType>>(await Api.GetAssetTypesAsync()));
        }

        /// <summary>
        /// New device will call to download database if the mobile device supporting asset database is empty.
        /// </summary>
        /// <returns>The package drop.</returns>
        public static IApiCall<PackageDrop> GetPackageDrop()
        {
            // Every nested type inside the package drop needs its own entry in
            // AssetTypeApiProfile, or mapping the whole response fails.
            return CreateApiCall(async () => Map<PackageDrop>(await Api.GetPackageDropAsync()));
        }

        protected override AutoMapper.Profile ProvideMapProfile()
        {
			return new AssetTypeApiProfile();
		}
    }
}
