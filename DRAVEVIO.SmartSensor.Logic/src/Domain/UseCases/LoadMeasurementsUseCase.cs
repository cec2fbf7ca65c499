/*
 * Runs one SDK measurement-loading job for an asset. When the job succeeds, it stores the returned
 * measurement data locally, posts it to the measurement API and updates the asset, and a
 * connection improvement run may follow. Job events arrive through the explicit ICallback
 * implementations; OnJobEnd saves the data and then either starts the improvement step, whose
 * finish callback reports the outcome, or reports it directly through DispatchResult. The
 * listeners, the running flag and the current asset are static, so every instance shares them and
 * IsExecuting can be queried without an instance. Progress text and the final result go to every
 * registered listener, not only to the caller's callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Parameter = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.Parameter;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class LoadMeasurementsUseCase
        : SdkBaseUseCase<ISdkJob, LoadMeasurementsUseCase.Parameter, LoadMeasurementsUseCase.ICallback>,
            Sensors.Contracts.Jobs.LoadMeasurements.ICallback,
            Sensors.Contracts.Jobs.ISdkJobCallback,
            ConnectionImprovementUseCase.ICallback
    {
        public new interface ICallback
        {
            void OnCommandProgress(string newStatus);
            void OnMeasurementsSuccess(Result result);
            void OnMeasurementsFail(string message);
        }

        public class Parameter : Sensors.Contracts.Jobs.LoadMeasurements.Parameter
        {
            public bool ApplyConnectionImprovmentConfig { get; set; }
        }

        /// <summary>
        /// Shared by all instances. A run adds its caller's callback on start and removes it in
        /// DispatchResult or StopUseCase, and any other registered listener also receives each
        /// run's progress and result.
        /// </summary>
        private static readonly ICollection<ICallback> _callbacks = new List<ICallback>();

        /// <summary>
        /// Set when a run starts and cleared only in DispatchResult; IsExecuting reads it.
        /// </summary>
        private static bool _isExecuting;
        /// <summary>
        /// The asset of the most recent run; OnJobEnd does nothing while it is still null.
        /// </summary>
        private static AssetExtendedResponse _asset;

        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly AssetRepository _assetRepository;
        private readonly MeasurementDataRepository _measurementDataRepository;
        private readonly UpdateAssetUseCase _updateAssetUseCase;
        private readonly ConnectionImprovementUseCase _connectionImprovmentUseCase;
        /// <summary>
        /// Filled by OnJobResult or OnJobResultUpToDate, whichever came last. SaveMeasurementsAsync
        /// reads its MeasurementData, and success listeners receive it.
        /// </summary>
        private Result _result;
        private string _resultMessage;
        private bool _resultSuccess;
        /// <summary>
        /// Holds the caller's AutoConnectionClose value while the job runs with it switched off,
        /// and is passed on to the connection improvement step.
        /// </summary>
        private bool _autoConnectionClose;
        private ICallback _callback;
        private bool _isConnectionImprovmentRequired;

        public LoadMeasurementsUseCase(IApiInvoker apiInvoker, ILocalization localization, IPopupManager popup = null)
            : base(apiInvoker)
        {           
            _popup = popup;
            _localization = localization;
            _assetRepository = new AssetRepository();
            _measurementDataRepository = new MeasurementDataRepository();
            _updateAssetUseCase = new UpdateAssetUseCase(apiInvoker);
            _connectionImprovmentUseCase = new ConnectionImprovementUseCase(apiInvoker, localization, popup, Logger);
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            // Kept in a field so StopUseCase and DispatchResult remove exactly the listener that
            // was added here.
            _callback = Callback;
            AddListener(_callback);

            _asset = Parameters.Asset;
            _isExecuting = true;
            _asset.IsCommunicating = true;

            // Filled before the job starts, so the job parameters carry the value
            // AssetUtils.GetLastMeasurementTimestamp derives from the asset.
            Parameters.LastMeasurementTimestamp = AssetUtils.GetLastMeasurementTimestamp(_asset);
            // Checked before the job runs, because the answer decides both the AutoConnectionClose
            // override below and, in OnJobEnd, whether the improvement step follows the upload.
            _isConnectionImprovmentRequired = await _connectionImprovmentUseCase.IsRequiredAsync(_asset);

            // Applies only when the caller asked for the improvement and it is required. The job
            // then runs with AutoConnectionClose false, and the caller's value is applied later by
            // ApplyConnectionImprovmentAsync.
            if (Parameters.ApplyConnectionImprovmentConfig && _isConnectionImprovmentRequired)
            {
                _autoConnectionClose = Parameters.AutoConnectionClose;
                Parameters.AutoConnectionClose = false;
            }            

            await ExecuteSdkJobAsync();
        }

        protected override void StopUseCase()
        {
            RemoveListener(_callback);
            // A job waiting at the passkey popup has already ended without its end event, so
            // disposing it ends nothing; cancelled, it sends its end, which ends this run.
            SdkJob?.CancelAsync();
        }

        protected override void OnNotSupportedForAssetType()
        {
            // Every listener is told of the failure with an empty message, and no popup is shown.
            _callbacks.Foreach(p => p.OnMeasurementsFail(string.Empty));
        }

        async void Sensors.Contracts.Jobs.LoadMeasurements.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            // Ignores an end event that arrives before any run has set the shared asset.
            if (_asset == null) return;
            _resultSuccess = isSuccessful;
            _resultMessage = message;

            // On job failure the job's own message becomes the result, and DispatchResult(false)
            // passes it to listeners without a popup.
            if (isSuccessful)
            {
                // SaveMeasurementsAsync overwrites the job's message and success flag with the
                // upload outcome, so a failed upload still becomes a failure result even though
                // the job succeeded.
                await SaveMeasurementsAsync();

                // The improvement runs after saving whether or not the upload succeeded; its
                // finish callback then dispatches the stored result.
                if (Parameters.ApplyConnectionImprovmentConfig && _isConnectionImprovmentRequired)
                {
                    await ApplyConnectionImprovmentAsync();
                }
                else
                {
                    DispatchResult(true);
                }
            }
            else
            {
                DispatchResult(false);
            }
        }        

        void Sensors.Contracts.Jobs.LoadMeasurements.ICallback.OnJobStatusChanged(string status)
        {
            DispatchProgress(status);
        }

        void Sensors.Contracts.Jobs.LoadMeasurements.ICallback.OnJobResult(Result result)
        {
            _result = result;
        }

        /// <summary>
        /// Stored in the same field as OnJobResult, so whichever arrives last is what
        /// SaveMeasurementsAsync and the listeners see.
        /// </summary>
        void Sensors.Contracts.Jobs.LoadMeasurements.ICallback.OnJobResultUpToDate(Result result)
        {
            _result = result;
        }

        /// <summary>
        /// The asset is written to the local repository before the battery feature is posted. Each
        /// feature callback here creates its own AddFeatureUseCase instance.
        /// </summary>
        async void Sensors.Contracts.Jobs.LoadMeasurements.ICallback.OnBatteryRead(SensorFeatureRequest batteryFeature)
        {
            //update asset response
            await _assetRepository.PutAsync(_asset);
            //add battery feature request
            await new AddFeatureUseCase(ApiInvoker).ExecuteAsync(new AddFeatureUseCase.Parameters
            {
                Asset = _asset,
                Feature = batteryFeature
            });
        }

        async void Sensors.Contracts.Jobs.LoadMeasurements.ICallback.OnSelfTestComplete(SensorFeatureRequest selfTestFeature)
        {
            //add self test feature request
            await new AddFeatureUseCase(ApiInvoker).ExecuteAsync(new AddFeatureUseCase.Parameters
            {
                Asset = _asset,
                Feature = selfTestFeature
            });
        }

        async void Sensors.Contracts.Jobs.LoadMeasurements.ICallback.OnFaultDetectionConfigured(SensorFeatureRequest faultDetectionConfigFeature)
        {
            await new AddFeatureUseCase(ApiInvoker).ExecuteAsync(new AddFeatureUseCase.Parameters
            {
                Asset = _asset,
                Feature = faultDetectionConfigFeature
            });
        }

        private async Task SaveMeasurementsAsync()
        {
            // No measurement data means nothing to upload, and the else branch reports success
            // with the up-to-date message.
            var measurementData = _result?.MeasurementData;
            if (measurementData != null)
            {
                DispatchProgress(_localization.GetString("Text_Uploading"));
                // Stored locally before the upload, so the data stays in the repository even when
                // the POST fails.
                await _measurementDataRepository.PutAsync(measurementData);
                await ApiInvoker.InvokeAsync(MeasurementApi.PostMeasurementData(measurementData).OnSuccesAsync(
                    async unused =>
                {
                    // Only after a successful upload are the asset's sync and measurement
                    // timestamps advanced from the uploaded data, stored locally and sent through
                    // UpdateAssetUseCase.
                    _asset.LastSyncTimeStamp = AssetUtils.GetLastSyncDateTime(measurementData);
                    _asset.LastMeasurementTimeStamp = AssetUtils.GetLastMeasurementDateTime(measurementData);
                    await _assetRepository.PutAsync(_asset);
                    await _updateAssetUseCase.ExecuteAsync(_asset);
                    _resultMessage = _localization.GetString("Text_MeasurementsAdded");
                    _resultSuccess = true;
                }).OnFailure(apiError =>
                {
                    // GeolocalizationExpired shows the server's own message, PreconditionFailed
                    // the no-measurements text, and any other error code the generic upload error.
                    _resultMessage = apiError.ErrorCode == ApiErrorCode.GeolocalizationExpired
                        ? apiError.Message
                        : apiError.ErrorCode == ApiErrorCode.PreconditionFailed
                            ? _localization.GetString("Text_NoMeasurementsUploaded")
                            : _localization.GetString("Text_ErrorUploadMeasurements");
                    _resultSuccess = false;
                }));
            }
            else
            {
                _resultMessage = _localization.GetString("Text_MeasurementUpToDate");
                _resultSuccess = true;
            }
        }

        private async Task ApplyConnectionImprovmentAsync()
        {
            DispatchProgress(_localization.GetString("Text_PleaseWait"));
            // Status events and error messages of the inner run are switched off. Its outcome
            // comes back through OnConnectionImprovmentFinish on this instance.
            await _connectionImprovmentUseCase.ExecuteAsync(new ConnectionImprovementUseCase.Parameter
            {
                Asset = Parameters.Asset, 
                ForceToApply = true, 
                AutoConnectionClose = _autoConnectionClose, 
                DispatchStatusEvents = false, 
                ShowErrorMessages = false
            }, this);
        }

        void ConnectionImprovementUseCase.ICallback.OnConnectionImprovmentFinish(bool isSuccessful)
        {
            // The improvement's own success is not passed on; the result stored by
            // SaveMeasurementsAsync is dispatched, with its popup.
            DispatchResult(true);
        }

        private async void DispatchResult(bool showMessage = true)
        {
            _isExecuting = false;
            _asset.IsCommunicating = false;
            // Called without a status, so the text falls back to the last-sync form that
            // DispatchProgress replaced during the run.
            _asset.MeasurementStatus = AssetUtils.GetLastSyncTimeStampText(_asset);

            if (showMessage && !string.IsNullOrEmpty(_resultMessage))
            {
                // Awaited, so listeners are notified only after the popup call completes; without
                // a popup manager it returns at once.
                await ShowMessageAsync(_resultMessage);
            }

            if (_resultSuccess)
            {
                _callbacks.Foreach(p => p.OnMeasurementsSuccess(_result));
            }
            else
            {                
                _callbacks.Foreach(p => p.OnMeasurementsFail(_resultMessage));
            }

            // Removed last, so the caller's callback still receives the result above.
            RemoveListener(_callback);
        }

        private void DispatchProgress(string status)
        {
            // A null status is dropped entirely, so neither the asset text nor the listeners
            // change.
            if (status == null) return;
            _asset.MeasurementStatus = AssetUtils.GetLastSyncTimeStampText(_asset, status);
            _callbacks.Foreach(p => p.OnCommandProgress(status));
        }

        private async Task ShowMessageAsync(string message)
        {
            if (_popup != null)
            {
                await _popup.ShowMessageAsync(message);
            }
        }

        public static void AddListener(ICallback callback)
        {
            // Null and already registered callbacks are ignored, so a listener is not notified
            // twice for one event.
            if (callback != null && !_callbacks.Contains(callback))
            {
                _callbacks.Add(callback);
            }
        }

        public static void RemoveListener(ICallback callback)
        {
            // Removing a callback that is not registered, or null, leaves the list unchanged.
            _callbacks.Remove(callback);
        }

        public static bool IsExecuting(string deviceID = null)
        {
            // Without a device ID this reports whether any run is active. With one, it also
            // requires the shared asset's DeviceID to match: IsExecuting("X") is false while the
            // active asset has another ID, or before any asset was set.
            return _isExecuting && (deviceID?.Equals(_asset?.DeviceID) ?? true);
        }
    }
}
