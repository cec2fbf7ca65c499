/*
 * Base class for CoMo motor jobs. It adds the motor commands for reading measurements, reading the
 * nameplate and writing the nameplate on top of the generic CoMo job, and it acts as the SDK
 * listener for them. Each command goes through the inherited ExecuteCommandAsync with this
 * instance as listener. Results and progress therefore come back through the virtual On methods,
 * which do nothing unless a derived job overrides them.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs
{
    public abstract class SdkJobCoMoMotorBase<TParameter, TCallback>
        : SdkJobCoMoBase<TParameter, TCallback>, ICoMoMotorListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobCoMoMotorBase(ILocalization localization, IPopupManager popup)
            : base(localization, popup)
        {
        }

        protected async Task<CoMoMotorMeasurementsResponse> ReadMeasurementsAsync(CoMoMeasurementsRequest request)
        {
            // Passes null as the flow event, while the two nameplate commands pass their custom
            // events.
            return await ExecuteCommandAsync<
                CoMoMotorDeviceType, IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoMotorMeasurementsResponse>(
                    DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands.CoMoMotorCommands.ReadMeasurements,
                    null,
                    this,
                    request
                );
        }

        protected async Task<CoMoMotorNameplate> ReadNameplateAsync()
        {
            // This command takes no request payload, so the request type argument is object and no
            // request is passed.
            return await ExecuteCommandAsync<
                CoMoMotorDeviceType, IReadNameplateListener, object, CoMoMotorNameplate>(
                    DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands.CoMoMotorCommands.ReadNameplate,
                    CustomFlowEvents.ReadingNamplateEvent,
                    this
                );
        }

        /// <summary>
        /// Resolves to the command's bool result; the write job calls EndAsync(true) only when this
        /// is true.
        /// </summary>
        protected async Task<bool> WriteNamplateAsync(CoMoMotorNameplate nameplate)
        {
            return await ExecuteCommandAsync<
                CoMoMotorDeviceType, IWriteNameplateListener, CoMoMotorNameplate, bool>(
                    DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Motor.Commands.CoMoMotorCommands.WriteNameplate,
                    CustomFlowEvents.WriteNameplateEvent,
                    this,
                    nameplate
                );
        }

        /// <summary>
        /// The listener hooks below are empty by default; LoadMeasurementsCoMoMotorJob overrides
        /// OnResult and OnResultUpToDate.
        /// </summary>
        public virtual void OnNameplateRead(CoMoMotorNameplate nameplate)
        {
        }

        public virtual void OnNameplateWriteSuccess()
        {
        }

        public virtual void OnResult(CoMoMotorMeasurementsResponse result)
        {
        }

        public virtual void OnResultUpToDate(CoMoMotorMeasurementsResponse measurements)
        {
        }

        public virtual void OnTrendEnd(IEnumerable<CoMoMotorTrendData> trends)
        {
        }

        /// <summary>
        /// The trend start and progress hooks are no-ops here, so a job must override them to
        /// report progress.
        /// </summary>
        public virtual void OnTrendProgress(int current, int total)
        {
        }

        public virtual void OnTrendStart(int expectedCount)
        {
        }
    }
}
