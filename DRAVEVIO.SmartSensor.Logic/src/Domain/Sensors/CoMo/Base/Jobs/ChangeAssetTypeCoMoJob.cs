/*
 * Switches a CoMo sensor to the pump or motor profile that matches a requested asset type.
 * ExecuteJobAsync runs begin, authenticate and profile change in turn, each awaited and gated on
 * the result of the one before. It ends the job as successful only when all three succeed. OnEnd
 * then holds back a successful outcome for fifteen seconds before telling the callback, while a
 * failed outcome is passed on at once.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeAssetType;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ChangeAssetTypeCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        public ChangeAssetTypeCoMoJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        /// <summary>
        /// Any step returning false skips the rest, so EndAsync(true) is reached only on full
        /// success. The callback argument is not read here; OnEnd uses the inherited Callback
        /// instead.
        /// </summary>
        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var profile = AssetTypeToProfile(parameter.AssetType);
                    if (await ChangeSensorProfileAsync(profile))
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        private Connectivity.SDK.Sensors.CoMo.Base.Models.CoMoSensorProfile AssetTypeToProfile(AssetTypeId assetType)
        {
            switch (assetType)
            {
                case AssetTypeId.Pump:
                    return Connectivity.SDK.Sensors.CoMo.Base.Models.CoMoSensorProfile.Pump;
                case AssetTypeId.Motor:
                    return Connectivity.SDK.Sensors.CoMo.Base.Models.CoMoSensorProfile.Motor;
                default:
                    // Any asset type other than Pump or Motor throws here, and this happens after
                    // BeginAsync and AuthenticateAsync have already succeeded.
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Because this is async void, OnEnd returns to its caller at the first await, so on
        /// success the callback fires fifteen seconds after OnEnd was invoked.
        /// </summary>
        protected override async void OnEnd(Device device, bool isSuccessful, string message)
        {
            if (isSuccessful)
            {
                await Task.Delay(TimeSpan.FromSeconds(15));
            }
            Callback?.OnJobEnd(isSuccessful, message);
        }
    }
}
