/*
 * Downloads raw data from an Edwin sensor and reports progress and a final file request through
 * the callback. ExecuteJobAsync opens the session, authenticates and reads the raw bytes into
 * _result. Progress arrives through OnRawDataProgress. The disconnect, connection-failure and
 * timeout overrides set _connectionError before deferring to the base handlers, and OnEnd uses
 * that flag to decide whether to build a raw-data request.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Helpers;
using ICallback = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData.ICallback;
using ISdkJob = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData.ISdkJob;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs
{
    public class RetrieveRawDataEdwinJob : SdkJobEdwinBase<Parameter, ICallback>, ISdkJob
    {
        #region Private Fields

        /// <summary>
        /// Last percentage sent to the callback, kept so that repeated values are not reported
        /// again.
        /// </summary>
        private int _lastProgress;
        private byte[] _result;
        /// <summary>
        /// Reset at the start of each run and set by any of the three connection-failure overrides.
        /// </summary>
        private bool _connectionError;

        #endregion


        #region Constructor(s)

        public RetrieveRawDataEdwinJob(ILocalization localization, IPopupManager popup) : base(localization, popup)
        {
        }

        #endregion


        #region Protected Methods

        protected override async Task ExecuteJobAsync(Parameter parameter, ICallback callback = default)
        {
            _connectionError = false;
            if (await BeginAsync(parameter.SensorInfo.DeviceID))
            {
                if (await AuthenticateAsync())
                {
                    _result = await ReadRawDataAsync();
                    if (_result != null)
                        await EndAsync(true);
                }
            }
        }

        #endregion


        #region SdkJobEdwinBase<Parameter,ICallback> implementation

        protected override void OnStatusChanged(Connectivity.SDK.Core.Model.Device device, string status)
        {
            Callback?.OnStatusChanged(status);
        }

        public override void OnRawDataProgress(int current, int total)
        {
            // Computed in floating point and truncated: 37 of 120 gives 30.8, which is reported as
            // 30. A callback is sent only when the value differs from the last one sent.
            int percentage = (int) (((double) current / total) * 100);
            if (percentage != _lastProgress)
            {
                Callback?.OnReadRawDataProgress(percentage);
                _lastProgress = percentage;
            }
        }

        public override void OnDeviceDisconnected(Connectivity.SDK.Core.Model.Device device)
        {
            // The flag is set before the base handler runs, so it is already in place if that
            // handling ends the job and reaches OnEnd.
            _connectionError = true;
            base.OnDeviceDisconnected(device);
        }

        public override void OnDeviceConnectionFailed(Connectivity.SDK.Core.Model.Device device)
        {
            _connectionError = true;
            base.OnDeviceConnectionFailed(device);
        }

        protected override void OnConnectionTimeout()
        {
            _connectionError = true;
            base.OnConnectionTimeout();
        }

        /// <summary>
        /// After a connection error no request is built and null is passed instead. Otherwise the
        /// request is built from the bytes, which can be null if the read returned nothing,
        /// together with the success flag. The incoming message is replaced by an empty string.
        /// </summary>
        protected override void OnEnd(Connectivity.SDK.Core.Model.Device device, bool isSuccessful, string message)
        {
            SensorFeatureRequest fileResult = _connectionError 
                ? null 
                : FeatureFactorySmartSensor.BuildRawDataRequest(Parameter.Asset, _result, isSuccessful);

            Callback?.OnJobEnd(isSuccessful, string.Empty, fileResult);
        }

        #endregion
    }
}
