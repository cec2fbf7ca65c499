/*
 * Reads the firmware version string from a CoMo sensor after beginning and authenticating. The job
 * ends as successful once a non-null version has been read, and OnEnd passes that version to the
 * callback.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs
{
    public class ReadFirmwareVersionCoMoJob : SdkJobCoMoBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// This is set only when the read step is reached. OnEnd reports its current value whatever
        /// the outcome.
        /// </summary>
        private string _firmwareVersion;

        public ReadFirmwareVersionCoMoJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    _firmwareVersion = await ReadFirmwareAsync();
                    if (_firmwareVersion != null)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, message, _firmwareVersion);
        }
    }
}
