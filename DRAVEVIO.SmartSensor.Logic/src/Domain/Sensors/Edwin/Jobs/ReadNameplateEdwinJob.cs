/*
 * Reads a sensor's nameplate through a fixed sequence: open a session for the device,
 * authenticate, write the current time, read the firmware revision, read the nameplate, map it
 * into the job's result and end with success. A false or null from the session, authentication,
 * time or nameplate step stops the job at that point. The result built along the way is what OnEnd
 * hands to the callback.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Configurations;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Listeners.Common;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Commands;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class ReadNameplateEdwinJob : SdkJobEdwinBase<Parameter, ICallback>,
        Contracts.Jobs.ReadNameplate.ISdkJob
    {
        /// <summary>
        /// Filled step by step during a run; OnEnd passes it as it stands, so a run stopped early
        /// reports only the fields set so far, for example just DeviceId.
        /// </summary>
        private Result _result;

        public ReadNameplateEdwinJob(IApiInvoker apiInvoker, ILocalization localization, IPopupManager popup = null) :
            base(localization, popup)
        {
        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Recreated on each run so a reused job instance does not report a nameplate or
            // firmware left over from an earlier device.
            _result = new Result();
            _result.DeviceId = Parameter.SensorInfo.DeviceID;

            if (!await BeginAsync(Parameter.SensorInfo.DeviceID))
                return;

            if (!await AuthenticateAsync())
                return;

            if (!await WriteTimeAsync())
                return;

            // The firmware string is stored without a check, and the job goes on to the nameplate
            // even if it is null.
            _result.Firmware = await ReadFirmwareRevisionAsync();

            EdwinNameplate nameplate = await ReadNameplateAsync();
            if (nameplate == null)
                return;

            var mapper = new NameplateMapperEdwin();
            _result.Nameplate = mapper.Map(nameplate);
            // WriteNameplateEdwinJob compares this owner id with the target device's id to decide
            // whether it must first read that device's own nameplate.
            _result.Nameplate.OwnerSensorId = Parameter.SensorInfo.DeviceID;

            await EndAsync(true);
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            Callback?.OnEnd(isSuccessful, false, message, _result);
        }
    }   
}
