/*
 * Connects to the pump sensor named by the parameter's device ID, authenticates and reads its raw
 * data as bytes, ending the job as successful only when bytes came back. Read progress becomes
 * whole percentages, passed on only when the value changes. A disconnect, failed connection or
 * timeout sets a flag that makes OnEnd report a null request instead of one built from the asset
 * and the bytes.
 */
using System;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs
{
    public class RetrieveRawDataPumpSensorJob : SdkJobPumpSensorBase<Parameter, ICallback>, ISdkJob
    {
        private int _lastProgress;
        private byte[] _result;
        private bool _connectionError;

        public RetrieveRawDataPumpSensorJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {

        }

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = null)
        {
            // Cleared at the start of each run so a connection error from an earlier run does not
            // suppress this run's request.
            _connectionError = false;
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    _result = await ReadRawDataAsync();
                    if (_result != null)
                    {
                        await EndAsync(true);
                    }
                }
            }
        }

        public override void OnReadRawDataProgress(int current, int total)
        {
            // Whole percent, truncated: 37 of 200 gives 0.185 * 100 = 18.5, reported as 18.
            int progress = (int)((current / (double)total) * 100);
            // Forwards at most one report per percentage step; since _lastProgress starts at 0, a
            // first report of 0% is not forwarded.
            if (progress != _lastProgress)
            {
                Callback?.OnReadRawDataProgress(progress);
                _lastProgress = progress;
            }
        }

        protected override void OnStatusChanged(Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        public override void OnDeviceDisconnected(Device device)
        {
            _connectionError = true;
            base.OnDeviceDisconnected(device);
        }

        public override void OnDeviceConnectionFailed(Device device)
        {
            _connectionError = true;
            base.OnDeviceConnectionFailed(device);
        }

        protected override void OnConnectionTimeout()
        {
            _connectionError = true;
            base.OnConnectionTimeout();
        }

        protected override void OnEnd(Device device, bool isSuccessful, string message)
        {
            // Without a connection error the request is still built on failure, with isSuccessful
            // false and _result possibly null.
            var request = _connectionError ? null : FeatureFactorySmartSensor.BuildRawDataRequest(Parameter.Asset, _result, isSuccessful);
            Callback?.OnJobEnd(isSuccessful, string.Empty, request);
        }
    }
}
