/*
 * Generic base for use cases that drive a sensor SDK job. ExecuteAsync stores the parameters and
 * callback and resolves the job keyed by the sensor type key. It then either hands control to the
 * subclass's ExecuteUseCaseAsync or reports that the type is unsupported. The base also receives
 * the job's authentication and AID callbacks. An auth error clears the pass key, asks for a
 * password and reruns the job, while a new AID is stored and posted to the server. Subclasses call
 * ExecuteSdkJobAsync to run the job with the shared Parameters and this object as the callback.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public abstract class SdkBaseUseCase<TSdkJob, TParameter, TCallback> : IUseCase<TParameter, TCallback>,
        ISdkJobCallback
        where TSdkJob : ISdkJob
        where TParameter : SdkJobParameterBase
    {
        private readonly AssetRepository _assetRepo;
        /// <summary>
        /// Records whether a progress popup was visible when ExecuteAsync started, so it can be
        /// shown again after the password dialog.
        /// </summary>
        private bool _isProgressShown;

        protected TSdkJob SdkJob { get; private set; }
        protected TParameter Parameters { get; private set; }
        protected TCallback Callback { get; private set; }
        protected IPopupManager Popup { get; } = DependencyManager.Resolve<IPopupManager>();
        protected ILogger Logger { get; } = DependencyManager.Resolve<ILogger>();
        protected IApiInvoker ApiInvoker { get; }

        public SdkBaseUseCase(IApiInvoker apiInvoker)
        {
            ApiInvoker = apiInvoker;
            _assetRepo = new AssetRepository();
        }

        protected abstract Task ExecuteUseCaseAsync();

        public async Task ExecuteAsync(TParameter parameters, TCallback callback = default)
        {
            Logger.Log($"{GetType().Name} is started");
            Parameters = parameters;
            Callback = callback;

            // A null result is treated below as a sensor type that has no job for this use case.
            SdkJob = DependencyManager.ResolveKeyed<TSdkJob>(parameters.SensorInfo.SensorTypeKey);

            _isProgressShown = Popup.IsProgressShown();

            if (SdkJob != null)
            {
                await ExecuteUseCaseAsync();
                return;
            }

            OnNotSupportedForAssetType();
        }

        public void Stop()
        {
            Logger.Log($"{GetType().Name} is stopped");
            // Order matters here: the callback is cleared, the subclass hook runs, and then the
            // job is disposed. SdkJob may still be null if ExecuteAsync never ran.
            Callback = default(TCallback);
            StopUseCase();
            SdkJob?.Dispose();
        }

        public bool IsSupported(SensorTypeKey sensorTypeKey)
        {
            return DependencyManager.IsSupported<TSdkJob>(sensorTypeKey);
        }

        protected async Task ExecuteSdkJobAsync()
        {
            await SdkJob.ExecuteAsync(Parameters, this);
        }
        protected abstract void OnNotSupportedForAssetType();
        protected virtual void StopUseCase()
        {
        }

        protected virtual async void OnAuthError()
        {
            await Popup.ShowEnterPasswordPopupAsync(async (result, password) =>
            {
                if (result == DialogResult.Ok)
                {
                    // Progress is shown again only if it was visible when ExecuteAsync started.
                    if (_isProgressShown)
                    {
                        await Popup.ShowProgressAsync();
                    }

                    // The entered password becomes the pass key, and the same job runs again with
                    // it.
                    Parameters.SensorInfo.AuthenticationPassKey = password;
                    await ExecuteSdkJobAsync();
                    return;
                }

                // Any dialog result other than OK cancels the job.
                await SdkJob.CancelAsync();
            });
        }

        protected virtual async void OnAidGenerated(string aid)
        {
            var deviceId = Parameters.SensorInfo.DeviceID;

            // Without a device ID the AID is only kept in the sensor info and is not posted.
            if (string.IsNullOrEmpty(deviceId))
            {
                return;
            }

            var sensorType = Parameters.SensorInfo.SensorTypeKey.SensorType;

            await ApiInvoker.InvokeAsync(SensorApi.PostSensorAID(deviceId, (int)sensorType, aid)
                .OnSuccesAsync(async response =>
                {
                    // Once the server accepts the AID, the asset is saved to the local repository,
                    // if the parameters carry one.
                    if (Parameters.Asset != null)
                    {
                        await _assetRepo.PutAsync(Parameters.Asset);
                    }
                }));
        }

        void ISdkJobCallback.OnAuthError()
        {
            // The pass key that was rejected is cleared before the password prompt.
            if (Parameters.SensorInfo.AuthenticationPassKey != null)
            {
                Parameters.SensorInfo.AuthenticationPassKey = null;
            }

            OnAuthError();
        }

        void ISdkJobCallback.OnAidGenerated(string aid)
        {
            // Only a changed AID is stored and posted; a repeat of the current value is ignored.
            if (aid != Parameters.SensorInfo.AuthenticationID)
            {
                Parameters.SensorInfo.AuthenticationID = aid;
                OnAidGenerated(aid);
            }
        }
    }
}
