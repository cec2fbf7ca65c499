/*
 * Resets a smart sensor to its factory state: it connects, authenticates, runs the reset and ends
 * successfully only if each step returned true. The two query methods tell callers which resets
 * and sensors this job accepts.
 */
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.FactoryReset;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs
{
    /// <summary>
    /// Puts the sensor back to its factory state after the passkey check.
    /// </summary>
    public class FactoryResetSmartSensorJob : SdkJobSmartSensorBase<Parameter, ICallback>, ISdkJob
    {
        public FactoryResetSmartSensorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    // The reset runs only after authentication succeeded; a failed reset leaves
                    // the job without EndAsync(true).
                    if (await FactoryResetAsync())
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnJobEnd(isSuccessful, message);
        }

        /// <summary>
        /// The sensor has a factory reset only; its trends can't be reset alone.
        /// </summary>
        public bool IsResetTypeSupported(ResetType resetType)
        {
            // ResetType.FactoryReset gives true; any other value gives false.
            return resetType == ResetType.FactoryReset;
        }

        public Task<bool> IsSupportedAsync(SensorTypeKey sensorTypeKey, string firmwareVersion)
        {
            // True for every sensor type and firmware version; the task is already completed, so
            // nothing is asked of the sensor.
            return Task.FromResult(true);
        }
    }
}
