/*
 * Runs the rotation-direction calibration as a chain of dialogs and inner use cases. The steps are
 * an information popup, an on-demand measurement, a direction choice, and then posting a
 * calibration feature built from that measurement. Each step starts the next one from a callback,
 * so the class implements the measurement and feature use cases' callback interfaces and passes
 * itself to them. The parameter, caller callback, sensor utilities and measurement result are kept
 * in fields between steps, so ExecuteAsync must run before any later step.
 */
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Asset
{
    public class CalibrateRotatingDirectionUseCase : IUseCase<CalibrateRotatingDirectionUseCase.Parameter, CalibrateRotatingDirectionUseCase.ICallback>,
        LoadOnDemandMeasurementUseCase.ICallback, AddFeatureUseCase.ICallback
    {
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }

        public interface ICallback
        {
            void OnSpeedCalibrationSuccess();
            void OnSpeedCalibrationFail(string message);
        }

        private readonly ILocalization _localization;
        private readonly IPopupManager _popup;
        private readonly LoadOnDemandMeasurementUseCase _loadOnDemandMeasurementUseCase;
        private readonly AddFeatureUseCase _addFeatureUseCase;

        private ISensorUtils _sensorUtils;
        private Parameter _parameter;
        private ICallback _callback;
        /// <summary>
        /// Set when the measurement succeeds and read later by PostSpeedCalibration to build the
        /// feature.
        /// </summary>
        private MeasurementData _measurementResult;

        public CalibrateRotatingDirectionUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization)
        {
            _loadOnDemandMeasurementUseCase = new LoadOnDemandMeasurementUseCase(apiInvoker);
            _addFeatureUseCase = new AddFeatureUseCase(apiInvoker);
            _popup = popup;
            _localization = localization;
        }

        public Task ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            // Sensor utilities are resolved per asset from its sensor type key, so each sensor
            // type builds its own calibration feature.
            _sensorUtils = DependencyManager.ResolveKeyed<ISensorUtils>(parameter.Asset.SensorTypeKey);
            _parameter = parameter;
            _callback = callback;

            // The popup flow is started without being awaited. The returned task completes at once
            // with true while the rest of the flow continues through callbacks.
            ShowInformationPopup();

            return Task.FromResult<bool>(true);
        }

        public void Stop()
        {
            _loadOnDemandMeasurementUseCase.Stop();
            _addFeatureUseCase.Stop();
        }

        private async void ShowInformationPopup()
        {
            await _popup.ShowMessageAsync(_localization.GetString("Title_CalibrateRotationDirection1"),
                _localization.GetString("Text_CalibrateRotationDirection1"),
                _localization.GetString("Button_Cancel"),
                _localization.GetString("Button_OK"),
                (result) =>
                {
                    // Any result other than OK ends the flow, and neither caller callback is
                    // invoked.
                    if (result == DialogResult.Ok)
                    {
                        LoadMeasurementForSpeedCalibration();
                    }
                }, false);
        }

        public async void LoadMeasurementForSpeedCalibration()
        {
            await _loadOnDemandMeasurementUseCase.ExecuteAsync(new LoadOnDemandMeasurementUseCase.Parameter()
            {
                Asset = _parameter.Asset,
                ShowErrorMessages = false
            }, this);
        }

        void LoadOnDemandMeasurementUseCase.ICallback.OnMeasurementOnDemandSuccess(Sensors.Contracts.Jobs.LoadOnDemandMeasurement.Result result)
        {
            _measurementResult = result.MeasurementData;
            ShowDirectionOptionsPopup();
        }

        void LoadOnDemandMeasurementUseCase.ICallback.OnMeasurementOnDemandFail(string message)
        {
            OnError(message);
        }

        /// <summary>
        /// Progress messages from the measurement are ignored.
        /// </summary>
        void LoadOnDemandMeasurementUseCase.ICallback.OnMeasurementOnDemanProgress(string message)
        {
        }

        private async void ShowDirectionOptionsPopup()
        {
            await _popup.ShowSpeedRotationDirectionPopupAsync((dialogResult, direction) =>
            {
                // Dismissing the direction popup ends the flow without notifying the caller.
                if (dialogResult == DialogResult.Ok)
                {
                    PostSpeedCalibration(direction);
                }
            });
        }

        public async void PostSpeedCalibration(SpeedRotationDirection direction)
        {
            // Depends on _measurementResult having been set by the earlier measurement success.
            var calibration = _sensorUtils.BuildSpeedRotationCalibrationFeature(_parameter.Asset, _measurementResult, direction);

            await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters()
            {
                Asset = _parameter.Asset,
                Feature = calibration
            }, this);
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(List<SensorFeatureValueRequest> features)
        {
            OnSuccess();
        }

        void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
        {
            // The API error is not passed on, so the caller gets the generic localized error text.
            OnError();
        }

        /// <summary>
        /// Success notifies the callback, then shows an auto-hiding message.
        /// </summary>
        private void OnSuccess()
        {
            _callback?.OnSpeedCalibrationSuccess();
            _popup.ShowMessageAndAutoHideAsync(null, _localization.GetString("Text_SpeedDirectionCalibrationSuccess"));
        }

        private async void OnError(string message = null)
        {
            // A null message falls back to the generic localized error text. The same text goes to
            // the callback and the popup.
            message = message ?? _localization.GetString("Error_Common");
            _callback?.OnSpeedCalibrationFail(message);
            await _popup.ShowMessageAsync(message, true, false);
        }
    }
}
