/*
 * Factory-resets a pump sensor: it connects, authenticates without a user passkey, sends the
 * reset, and ends with success only if each step succeeds in turn. Only the plain factory-reset
 * type is accepted.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.FactoryReset;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public class FactoryResetPumpSensorJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        private ICallback _callback;

        public FactoryResetPumpSensorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Any other reset type throws before the callback is stored or a connection is made.
            if (parameter.ResetType != ResetType.FactoryReset)
            {
                throw new NotImplementedException();
            }
            _callback = callback;

            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    if (await FactoryResetAsync())
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        /// <summary>
        /// Reports the outcome only to the callback stored by ExecuteJobAsync; nothing is reported
        /// if no callback was given.
        /// </summary>
        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            _callback?.OnJobEnd(isSuccessful, message);
        }

        /// <summary>
        /// Matches the guard in ExecuteJobAsync, so callers can check support before a request
        /// would throw.
        /// </summary>
        public bool IsResetTypeSupported(ResetType resetType)
        {
            return resetType == ResetType.FactoryReset;
        }

        /// <summary>
        /// Returns true for every sensor type and firmware version.
        /// </summary>
        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            return Task.FromResult(true);
        }
    }
}
