/*
 * Reads the self-test result of an Edwin sensor for an asset. ExecuteJobAsync opens the session,
 * authenticates and reads the self-test data. FeatureFactoryEdwin turns that data into a feature
 * stored in _result, and OnEnd passes _result to the callback with the success flag and message.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Helpers;
using ICallback = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest.ICallback;
using ISdkJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest.ISdkJob;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class ReadSelfTestEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        #region Private Fields

        /// <summary>
        /// Created fresh on each run; SelfTestFeature stays unset unless self-test data was
        /// actually read.
        /// </summary>
        private Result _result;

        #endregion



        #region Constructor(s)

        public ReadSelfTestEdwinJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        #endregion



        #region Protected Methods

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = default)
        {
            _result = new Result();
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    EdwinSelfTestData selfTestData = await ReadSelfTest();
                    // Only non-null data is converted and followed by EndAsync(true), so the
                    // feature is already in _result when the success path reaches OnEnd.
                    if (selfTestData != null)
                    {
                        _result.SelfTestFeature = FeatureFactoryEdwin.BuildSelfTestFeature(
                            parameter.Asset,
                            selfTestData
                        );
                        await EndAsync(true);
                    }
                }
            }
        }

        #endregion



        #region SdkJobBase<Parameter,ICallback> implementation

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message, _result);
        }

        #endregion
    }
}
