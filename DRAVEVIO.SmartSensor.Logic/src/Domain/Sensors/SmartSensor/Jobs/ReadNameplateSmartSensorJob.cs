/*
 * Reads the firmware version and the nameplate from a smart sensor. ExecuteJobAsync connects,
 * authenticates, writes the time, reads the firmware and reads the nameplate, in that order. It
 * stops at the first step that fails or returns nothing, and ends the job only when all steps
 * succeed. OnEnd gives the callback the success flag, the no-nameplate flag and _result. Both
 * fields are reset at the start of each run, so values from an earlier run do not carry over.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
    public class ReadNameplateSmartSensorJob : SdkJobSmartSensorBase<Contracts.Jobs.ReadNameplate.Parameter, Contracts.Jobs.ReadNameplate.ICallback>, ISdkJob
    {
        private Contracts.Jobs.ReadNameplate.Result _result;

        /// <summary>
        /// Set by OnNoNameplateSet while the sensor is being read, and reported through OnEnd.
        /// </summary>
        private bool _noNameplateSet;

        public ReadNameplateSmartSensorJob(
            IApiInvoker apiInvoker,
            ILocalization localization,
            IPopupManager popup
            )
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Contracts.Jobs.ReadNameplate.Parameter parameter, ICallback callback = null)
        {
            _result = new Contracts.Jobs.ReadNameplate.Result();
            _noNameplateSet = false;

            // The device id is stored before connecting, so _result carries it whichever step
            // later stops the job.
            _result.DeviceId = parameter.SensorInfo.DeviceID;

            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            if (!await WriteTimeAsync())
            {
                return;
            }

            _result.Firmware = await ReadFirmwareAsync();

            // A null or empty firmware string counts as a failed read and stops the job before the
            // nameplate is read.
            if (string.IsNullOrEmpty(_result.Firmware))
            {
                return;
            }

            var nameplate = await ReadNameplateAsync();

            // A null nameplate leaves _result.Nameplate unset, and EndAsync(true) is not called.
            if (nameplate == null)
            {
                return;
            }

            var maper = new NameplateMapperSmartSensor();
            _result.Nameplate = maper.Map(nameplate);
            await EndAsync(true);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, _noNameplateSet, message, _result);
        }

        public override void OnNoNameplateSet(SmartSensorNameplate nameplate)
        {
            // Only records the flag; the nameplate argument is not used.
            _noNameplateSet = true;
        }
    }
}
