/*
 * Reads the firmware revision of an Edwin sensor. ExecuteJobAsync opens the session, authenticates
 * and reads the revision into _firmwareVersion, and OnEnd passes that field to the callback along
 * with the success flag and message.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion;
using ICallback = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ICallback;
using ISdkJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ISdkJob;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class ReadFirmwareVersionEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        #region Private Fields

        /// <summary>
        /// Written by ExecuteJobAsync and read by OnEnd, which is the only place the version leaves
        /// this job.
        /// </summary>
        private string _firmwareVersion;

        #endregion



        #region Constructor(s)

        public ReadFirmwareVersionEdwinJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        #endregion



        #region Protected Methods

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = default)
        {
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    _firmwareVersion = await ReadFirmwareRevisionAsync();
                    // A null revision skips EndAsync(true), so success is only signalled after a
                    // version string has been read and stored.
                    if (_firmwareVersion != null)
                        await EndAsync(true);
                }
            }
        }

        #endregion



        #region SdkJobEdwinBase<Parameter,ICallback> implementation

        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, message, _firmwareVersion);
        }
        
        #endregion
    }
}
