/*
 * Asks the server for the latest app version for a given platform and current version, and maps
 * the returned DTO to ApplicationUpdateResponse.
 */
using DRAVEVIO.DataTransferObjects.Device;
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Base;
using DRAVEVIO.SmartSensor.Logic.Network.Apis.Service;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

using AutoMapper;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    public class DeviceApi : BaseApi<IDeviceApi>
    {
        public static IApiCall<ApplicationUpdateResponse> GetLatestAppVersion(string platform, string currentAppVersion)
        {
            // Unlike PostAppLog, this uses CreateApiCall with no ChangeLog, and the mapping runs
            // only after the awaited request returns.
            return CreateApiCall(async () => Map<ApplicationUpdateResponse>(
                await Api.GetLatestAppVersionAsync(platform, currentAppVersion)));
        }

        protected override Profile ProvideMapProfile()
        {
            return new DeviceApiProfile();
        }
    }
}
