/*
 * Base for ECM drive jobs: it wraps SDK commands as awaitable helpers and acts as the listener for
 * every command it issues. Each helper calls ExecuteCommandAsync with a command, a flow event
 * where given, this object as listener and a parameter, and returns the typed result. The listener
 * hooks are empty virtual methods that subclasses override to see results. OnError is shared by
 * all commands and ends the job as failed after showing a localized message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Contracts;

using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Listeners;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Commands;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Jobs
{
    public abstract class SdkJobEcmDriveBase<TParameter, TCallback> : SdkJobBase<TParameter, TCallback>, IEcmDriveListener,
        IReadNameplateListener, IReadMeasurementsListener, IReadMeasurementsNumberListener, IWriteTimeListener
        where TParameter : SdkJobParameterBase
        where TCallback : ISdkJobCallback
    {
        /// <summary>
        /// Kept for the error text in OnError; the base class receives it too.
        /// </summary>
        private readonly ILocalization _localization;

        public SdkJobEcmDriveBase(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
            _localization = localization;
        }

        /// <summary>
        /// Sends the time request and returns the command's bool result, naming the WriteTimeEvent
        /// flow event.
        /// </summary>
        protected async Task<bool> WriteRTCAsync(TimeWriteRequest request) => await ExecuteCommandAsync<EcmDriveDeviceType, IWriteTimeListener, TimeWriteRequest, bool>(EcmDriveCommands.WriteTime, CustomFlowEvents.WriteTimeEvent, this, request);

        /// <summary>
        /// Takes no command parameter, so null is passed; the result is the nameplate or whatever
        /// the command returns on failure.
        /// </summary>
        protected async Task<EcmDriveNameplate> ReadNameplateAsync() => await ExecuteCommandAsync<EcmDriveDeviceType, IReadNameplateListener, object, EcmDriveNameplate>(EcmDriveCommands.ReadNameplate, CustomFlowEvents.ReadingNamplateEvent, this, null);

        /// <summary>
        /// Unlike the other helpers, this passes no flow event argument and relies on the
        /// parameter's default.
        /// </summary>
        protected async Task<EcmDriveMeasurementsResponse> ReadMeasurementsAsync(uint timestamp) => await ExecuteCommandAsync<EcmDriveDeviceType, IReadMeasurementsListener, uint, EcmDriveMeasurementsResponse>(EcmDriveCommands.ReadMeasurements, listener: this, parameter: timestamp);

        public virtual void OnMeasurementsRead(IEnumerable<EcmDriveRecord> records)
        {
        }

        public virtual void OnMeasurementsNumberRead(int recordsCount)
        {
        }

        public virtual void OnNameplateRead(EcmDriveNameplate nameplate)
        {
        }

        public virtual void OnResult(EcmDriveMeasurementsResponse result)
        {
        }

        public virtual void OnTimeWrite()
        {
        }

        /// <summary>
        /// Being async void and called by the SDK as a listener, it returns to that caller at the
        /// first await, and no caller observes exceptions thrown afterwards. The message is awaited
        /// before the job is ended as failed with the same text.
        /// </summary>
        public virtual async void OnError(EcmError error)
        {
            string message = _localization.GetString("Text_CommunicatingError");
            await ShowMessageAsync(message);
            await EndAsync(false, message);
        }
    }
}
