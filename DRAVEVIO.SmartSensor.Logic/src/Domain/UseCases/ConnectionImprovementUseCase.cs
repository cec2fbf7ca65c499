/*
 * Brings a sensor's configuration to the suggested values of the IConnectionImprovementConfig
 * registered for its sensor type, then records those values as a feature on the asset.
 * ExecuteAsync decides whether to run, either through IsRequiredAsync or, with ForceToApply, only
 * by checking that a config is registered; it then loads the sensor type info and starts a config
 * read with this object as callback. The read result flows into WriteSensorConfigAsync, which
 * finishes at once when the values already match, writes an adjusted config, or fails. The fields
 * hold the state of the current run and are overwritten by each ExecuteAsync call, and the run
 * ends by reporting true or false through OnConnectionImprovmentFinish.
 */
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Utils;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Implements both sub-use-case callback interfaces so the read and write steps report their
    /// outcome back into this object.
    /// </summary>
    public class ConnectionImprovementUseCase : IUseCase<ConnectionImprovementUseCase.Parameter, ConnectionImprovementUseCase.ICallback>, 
        ReadSensorConfigUseCase.ICallback, WriteSensorConfigUseCase.ICallback
    {
        private readonly ILogger _logger;

        /// <summary>
        /// The sub use cases are created per instance and share the API invoker passed to the
        /// constructor.
        /// </summary>
        private readonly AddFeatureUseCase _addFeatureUseCase;
        private readonly ReadSensorConfigUseCase _readSensorConfigUseCase;
        private readonly WriteSensorConfigUseCase _writeSensorConfigUseCase;
        private readonly PackageDropRepository _packageDropRepo;

        private Parameter _parameters;
        private ICallback _callback;
        /// <summary>
        /// Resolved either in the forced branch of ExecuteAsync or in IsRequiredAsync; whenever
        /// ExecuteAsync goes on to the read, one of those two paths has set it, and
        /// WriteSensorConfigAsync and OnWriteConfigSuccess depend on that.
        /// </summary>
        private IConnectionImprovementConfig _connectionImprovement;
        /// <summary>
        /// Looked up from the package drop repository by the asset's sensor type once the run is
        /// decided, and passed to every suggested-values check and conversion.
        /// </summary>
        private SensorTypeResponse _sensorTypeInfo;

        public ConnectionImprovementUseCase(IApiInvoker apiInvoker, ILocalization localization, IPopupManager popup, ILogger logger)
        {
            _logger = logger;

            _addFeatureUseCase = new AddFeatureUseCase(apiInvoker);
            _readSensorConfigUseCase = new ReadSensorConfigUseCase(apiInvoker);
            _writeSensorConfigUseCase = new WriteSensorConfigUseCase(apiInvoker, popup, localization);
            _packageDropRepo = new PackageDropRepository();
        }

        public async Task ExecuteAsync(Parameter parameters, ICallback callback = null)
        {
            _parameters = parameters;
            _callback = callback;

            // ForceToApply skips the requirement check; _connectionImprovement is then resolved
            // here for the asset's sensor type.
            var executeImprovement = _parameters.ForceToApply;
            if (!executeImprovement)
            {
                executeImprovement = await IsRequiredAsync(parameters.Asset);
            }
            else
            {
                // The forced path still needs a config registered for the sensor type key; without
                // one it skips the sensor and reports false.
                executeImprovement = DependencyManager.IsSupported<IConnectionImprovementConfig>(parameters.Asset.SensorTypeKey);
                if (executeImprovement)
                    _connectionImprovement = DependencyManager.ResolveKeyed<IConnectionImprovementConfig>(parameters.Asset.SensorTypeKey);
            }

            if (executeImprovement)
            {
                _sensorTypeInfo = await _packageDropRepo.GetSensorTypeAsync(_parameters.Asset.SensorType);
                // This only starts the read; the outcome arrives later through OnReadConfigSuccess
                // or OnReadConfigFail.
                await ReadSensorConfigAsync();
            }
            else
            {
                // The callback is optional, so a null callback simply gets no report.
                _callback?.OnConnectionImprovmentFinish(false);
            }
        }

        /// <summary>
        /// Forwards Stop to the read and write steps; the add-feature step is not stopped.
        /// </summary>
        public void Stop()
        {
            _readSensorConfigUseCase.Stop();
            _writeSensorConfigUseCase.Stop();
        }

        /// <summary>
        /// Returns true only when every check passes in order: a config is registered for the key,
        /// read and write are supported for the key and firmware, the firmware has the
        /// "BLEConnectionImprove" feature, and the asset's stored sensor data does not already hold
        /// the suggested values. Each async check runs only if the previous one passed. For
        /// example, with all checks passing but HasSuggestedValues returning true, the result is
        /// false and nothing is written. As a side effect it resolves _connectionImprovement.
        /// </summary>
        public async Task<bool> IsRequiredAsync(AssetExtendedResponse asset)
        {
            var sensorTypeKey = asset.SensorTypeKey;
            var firmwareVersion = asset.FirmwareVersion;

            var isRequired = DependencyManager.IsSupported<IConnectionImprovementConfig>(sensorTypeKey);

            if (isRequired)
                isRequired = await _readSensorConfigUseCase.IsSupportedAsync(sensorTypeKey, firmwareVersion);

            if (isRequired)
                isRequired = await _writeSensorConfigUseCase.IsSupportedAsync(sensorTypeKey, firmwareVersion);

            if (isRequired)
            {
                var hasFeature = await SensorFeatureUtils.HasFeatureAsync(sensorTypeKey.SensorType, asset.FirmwareVersion, "BLEConnectionImprove");
                if (hasFeature)
                {
                    _connectionImprovement = DependencyManager.ResolveKeyed<IConnectionImprovementConfig>(sensorTypeKey);
                    if (!_connectionImprovement.HasSuggestedValues(asset.Sensor, _sensorTypeInfo))
                        return true;
                }
            }

            return false;
        }

        private async Task ReadSensorConfigAsync()
        {
            // AutoConnectionClose is false so the connection stays open for the write that
            // follows; the write step then uses the caller's AutoConnectionClose.
            await _readSensorConfigUseCase.ExecuteAsync(new ReadSensorConfigUseCase.Parameter
            {
                WithoutAsset = _parameters.Asset,
                ShowErrorMessages = _parameters.ShowErrorMessages,
                DispatchStatusEvents = _parameters.DispatchStatusEvents,
                AutoConnectionClose = false
            }, this);
        }

        /// <summary>
        /// Being async void, this returns to the read use case at the first await, so the read step
        /// does not wait for the write to finish.
        /// </summary>
        public async void OnReadConfigSuccess(Domain.Sensors.Contracts.Jobs.ReadConfig.Result result)
        {
            await WriteSensorConfigAsync(result.SensorConfig);
        }

        public void OnReadConfigFail(string message)
        {
            _callback?.OnConnectionImprovmentFinish(false);
        }

        /// <summary>
        /// Progress from the read and write steps is ignored.
        /// </summary>
        public void OnCommandProgress(string status) { }

        private async Task WriteSensorConfigAsync(SensorConfigData sensorConfig)
        {
            // A null config from the read is treated as a write failure.
            if (sensorConfig != null)
            {
                if (_connectionImprovement.HasSuggestedValues(sensorConfig, _sensorTypeInfo))
                {
                    _logger.Log("Sensor config already up to date");

                    // If the sensor fulfill all the config use case requirements stop the process.
                    _readSensorConfigUseCase.Stop();
                    // Reuses the success path, so the feature is still recorded on the asset even
                    // though nothing was written.
                    OnWriteConfigSuccess();
                }
                else if (_connectionImprovement.ApplySuggestedValuesToConfig(sensorConfig, _sensorTypeInfo))
                {
                    // The same sensorConfig object that was checked and adjusted is sent to the
                    // write step, with this object as callback.
                    await _writeSensorConfigUseCase.ExecuteAsync(new WriteSensorConfigUseCase.Parameter
                    {
                        WithoutAsset = _parameters.Asset,
                        SensorConfig = sensorConfig,
                        AutoConnectionClose = _parameters.AutoConnectionClose,
                        ShowErrorMessages = _parameters.ShowErrorMessages,
                        DispatchStatusEvents = _parameters.DispatchStatusEvents
                    }, this);
                }
                else
                {
                    // The config could not be adjusted, so the run reports failure with no
                    // message.
                    OnWriteConfigFail(null);
                }
            }
            else
            {
                OnWriteConfigFail(null);
            }
        }
        
        /// <summary>
        /// Records the suggested values as a feature on the asset and reports success only after
        /// that call completes; the result of the add-feature call is not checked.
        /// </summary>
        public async void OnWriteConfigSuccess()
        {            
            var addFeatureParameters = new AddFeatureUseCase.Parameters
            {
                Asset = _parameters.Asset,
                Feature = _connectionImprovement.GetSuggestedValuesAsSensorFeature(_parameters.Asset, _sensorTypeInfo)
            };
            await _addFeatureUseCase.ExecuteAsync(addFeatureParameters);

            _callback?.OnConnectionImprovmentFinish(true);
        }

        public void OnWriteConfigFail(string message)
        {
            _callback?.OnConnectionImprovmentFinish(false);
        }

        /// <summary>
        /// Inherits the Asset and the connection, error-message and status-event options that are
        /// read throughout the run.
        /// </summary>
        public class Parameter : Sensors.Contracts.Jobs.SdkJobParameterBase
        {
            /// <summary>
            /// When true, the requirement checks are skipped and only a registered config for the
            /// sensor type is needed.
            /// </summary>
            public bool ForceToApply { get; set; }
        }

        public interface ICallback
        {
            /// <summary>
            /// Receives false for a skipped run as well as for a failed read or write.
            /// </summary>
            void OnConnectionImprovmentFinish(bool isSuccessful);
        }
    }
}
