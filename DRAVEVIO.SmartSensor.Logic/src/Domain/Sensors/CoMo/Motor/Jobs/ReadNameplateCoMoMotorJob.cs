/*
 * Reads the nameplate of a CoMo motor sensor. After connecting and authenticating it writes the
 * time, reads the firmware version, then reads the nameplate and maps it into app nameplate data.
 * Results collect in _result, and OnEnd hands it to the callback with whatever was filled in
 * before a step stopped the chain.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    public class ReadNameplateCoMoMotorJob
        : SdkJobCoMoMotorBase<Parameter, ICallback>, ISdkJob
    {
        private Result _result;

        public ReadNameplateCoMoMotorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // DeviceId is set first so that even a run that fails early reports which device it
            // was for.
            _result = new Result()
            {
                DeviceId = parameter.SensorInfo.DeviceID
            };

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    if (await WriteTimeAsync())
                    {
                        _result.Firmware = await ReadFirmwareAsync();
                        // A null or empty firmware string stops the chain before the nameplate is
                        // read.
                        if (!string.IsNullOrEmpty(_result.Firmware))
                        {
                            var nameplate = await ReadNameplateAsync();
                            if (nameplate != null)
                            {
                                var nameplateMapper = new NameplateMapperCoMoMotor();
                                _result.Nameplate = nameplateMapper.Map(nameplate);

                                await EndAsync(true);
                            }
                        }
                    }
                }
            }
        }

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            // The second argument is always false for this job.
            Callback?.OnEnd(isSuccessful, false, message, _result);
        }
    }
}
