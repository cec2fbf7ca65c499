/*
 * Base for CoMo pump jobs: adds pump-specific read and write commands on top of SdkJobCoMoBase and
 * implements ICoMoPumpListener. Each command goes through the inherited ExecuteCommandAsync with
 * this object as the listener, so the SDK's callbacks land on the virtual methods below. Those
 * methods do nothing unless a derived job overrides them. The derived jobs here call these helpers
 * from ExecuteJobAsync after BeginAsync and AuthenticateAsync have succeeded.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Commands;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.CoMo.Pump.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.CustomFlowEvents;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs
{
    public abstract class SdkJobCoMoPumpBase<TParameter, TCallback> : SdkJobCoMoBase<TParameter, TCallback>,
                                                                      ICoMoPumpListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        public SdkJobCoMoPumpBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        protected async Task<CoMoPumpMeasurementsResponse> ReadMeasurementsAsync(CoMoMeasurementsRequest request) 
        {
            // The type arguments fix the device type, the listener interface the SDK reports to,
            // the request type and the response type. Unlike the nameplate commands, no event type
            // is passed here.
            return await ExecuteCommandAsync<CoMoPumpDeviceType, IReadMeasurementsListener, CoMoMeasurementsRequest, CoMoPumpMeasurementsResponse>(
                CoMoPumpCommands.ReadMeasurements,
                listener: this,
                parameter: request);
        }

        protected async Task<CoMoPumpNameplate> ReadNameplateAsync() 
        {
            // The read takes no input, so the parameter type is object and no parameter is given.
            return await ExecuteCommandAsync<CoMoPumpDeviceType, IReadNameplateListener, object, CoMoPumpNameplate>(
                command: CoMoPumpCommands.ReadNameplate,
                eventType: ReadingNamplateEvent,
                listener: this);
        }

        protected async Task<bool> WriteNamplateAsync(CoMoPumpNameplate nameplate) 
        {
            // The bool result of the write decides whether WriteNameplateCoMoPumpJob ends as
            // successful.
            return await ExecuteCommandAsync<CoMoPumpDeviceType, IWriteNameplateListener, CoMoPumpNameplate, bool>(
                command: CoMoPumpCommands.WriteNameplate,
                eventType: WriteNameplateEvent,
                listener: this,
                parameter: nameplate);
        }

        #region ICoMoPumpListener

        /// <summary>
        /// Empty defaults let each derived job override only the callbacks it uses;
        /// LoadMeasurementsCoMoPumpJob, for instance, overrides just OnResult and OnResultUpToDate.
        /// </summary>
        public virtual void OnNameplateRead(CoMoPumpNameplate nameplate) 
        {
        }

        public virtual void OnNameplateWriteSuccess() 
        {
        }

        public virtual void OnResult(CoMoPumpMeasurementsResponse result) 
        {
        }

        public virtual void OnResultUpToDate(CoMoPumpMeasurementsResponse measurements) 
        {
        }

        /// <summary>
        /// The trend callbacks report an expected count at the start, progress as current of total,
        /// and the finished set.
        /// </summary>
        public virtual void OnTrendEnd(IEnumerable<CoMoPumpTrendData> trends) 
        {
        }

        public virtual void OnTrendProgress(int current, int total) 
        {
        }

        public virtual void OnTrendStart(int expectedCount) 
        {
        }

        #endregion

    }
}
