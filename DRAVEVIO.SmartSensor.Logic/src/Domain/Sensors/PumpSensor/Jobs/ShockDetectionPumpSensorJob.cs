/*
 * Runs a shock-damage check on a pump sensor. It connects, authenticates and reads the damage
 * report, then sets the result status and, when damage is found, attaches a shock-detection
 * feature built from the asset and the report. Each step returns early when it fails, which skips
 * EndAsync(true). OnEnd hands the accumulated result to the callback and marks it as Error when
 * the run did not succeed.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ShockDetection;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public class ShockDetectionPumpSensorJob
        : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        /// <summary>
        /// Filled in by ExecuteJobAsync and read by OnEnd, so it carries the outcome across the two
        /// methods.
        /// </summary>
        private Result _result;

        public ShockDetectionPumpSensorJob(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Recreated on every run, so a reused job never reports the previous run's status or
            // feature.
            _result = new Result();

            if (!await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                return;
            }

            if (!await AuthenticateAsync())
            {
                return;
            }

            SmartSensorDamageReport damageReport = await DamageReportAsync();

            // A null report stops the job without calling EndAsync(true).
            if (damageReport == null)
            {
                return;
            }

            // Only a non-empty DamageReport counts as damage. For a null collection, ?.Any()
            // yields null, null == true is false, and the status becomes NoDamage.
            _result.Status = damageReport.DamageReport?.Any() == true
                                ? ResultStatus.DamageDetected
                                : ResultStatus.NoDamage;

            if (_result.Status == ResultStatus.DamageDetected)
            {
                _result.ShockDetectionFeature = FeatureFactorySmartSensor.BuildShockDetectionFeature(parameter.Asset, damageReport);
            }

            await EndAsync(true);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // On failure, Error replaces any status already set, so a failed run never reports
            // DamageDetected or NoDamage.
            if (!isSuccessful)
            {
                _result.Status = ResultStatus.Error;
            }

            Callback?.OnJobEnd(isSuccessful, message, _result);
        }
    }
}
