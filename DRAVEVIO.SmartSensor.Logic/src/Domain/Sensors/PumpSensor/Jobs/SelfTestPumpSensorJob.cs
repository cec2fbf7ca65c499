/*
 * Connects to the pump sensor, authenticates and runs its self test, starting a new test when the
 * parameter asks for one. A non-null test result becomes a self test feature for the asset and the
 * job ends as successful; OnEnd then hands the Result, with or without a feature, to the callback
 * together with the end message.
 */
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public class SelfTestPumpSensorJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        private Result _result;

        public SelfTestPumpSensorJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // A fresh Result per run keeps a feature from an earlier run out of this run's report.
            _result = new Result();
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    var result = await SelfTestAsync(parameter.TriggerNewTest);
                    if (result != null)
                    {
                        _result.SelfTestFeature = FeatureFactorySmartSensor.BuildSelfTestFeature(parameter.Asset, result);
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }
    }
}
