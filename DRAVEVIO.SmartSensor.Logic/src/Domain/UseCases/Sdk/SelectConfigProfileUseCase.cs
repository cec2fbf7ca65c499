/*
 * Lets the user pick a configuration profile for a sensor and runs a change-asset-type SDK job
 * when the choice needs it. With an unknown asset type, the profiles supported for the sensor type
 * are loaded from the local package-drop repository and offered in a popup. With a known asset
 * type the job runs directly. Both the job's end callback and the no-change path go through End,
 * which hides progress and reports to the caller.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeAssetType;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk
{
    public class SelectConfigProfileUseCase :
        SdkBaseUseCase<ISdkJob, SelectConfigProfileUseCase.Parameter, SelectConfigProfileUseCase.ICallback>,
        Sensors.Contracts.Jobs.ChangeAssetType.ICallback
    {
        public class Parameter : Sensors.Contracts.Jobs.ChangeAssetType.Parameter
        {
        }

        private readonly PackageDropRepository _packageDrop;
        private readonly IPopupManager _popup;
        /// <summary>
        /// Set when the user picks a profile and reported by End on success. It stays null when the
        /// job runs directly without the popup.
        /// </summary>
        private ConfigurationProfile _selectedProfile;

        public interface ICallback
        {
            void OnSelectConfigProfileSuccess(ConfigurationProfile configurationProfile);
            void OnSelectConfigProfileFail(string message);
        }

        public SelectConfigProfileUseCase(IApiInvoker apiInvoker, IPopupManager popup) : base(apiInvoker)
        {
            _popup = popup;
            _packageDrop = new PackageDropRepository();
        }

        protected override async Task ExecuteUseCaseAsync()
        {
            if (Parameters.AssetType == AssetTypeId.Unknown)
            {
                var supportedConfigProfiles = await GetSupportedConfigProfilesAsync();

                // A null or empty profile list is handled like an unsupported asset type.
                if (supportedConfigProfiles != null && supportedConfigProfiles.Any())
                {
                    await _popup.ShowSelectConfigProfilePopupAsync(supportedConfigProfiles, async (dialogResult, configProfile) =>
                     {
                         if (dialogResult == DialogResult.Ok)
                         {
                             // The progress popup stays visible until End hides it.
                             await _popup.ShowProgressAsync();
                             _selectedProfile = configProfile;

                             Parameters.AssetType = configProfile.AssetTypeId;

                             // The job runs only when the chosen profile's asset type differs from
                             // the sensor's current one. For example, if the sensor already has
                             // the profile's type, End(true) reports success without touching the
                             // sensor.
                             if (Parameters.SensorInfo.SensorTypeKey.AssetType != configProfile.AssetTypeId)
                             {
                                 await ExecuteSdkJobAsync();
                             }
                             else
                             {
                                 End(true);
                             }
                         }
                         else
                         {
                             // Cancelling the popup reports failure with an empty message.
                             Callback?.OnSelectConfigProfileFail(string.Empty);
                         }
                     });
                }
                else
                {
                    OnNotSupportedForAssetType();
                }
            }
            else
            {
                await ExecuteSdkJobAsync();
            }
        }

        protected override void OnNotSupportedForAssetType()
        {
            Callback?.OnSelectConfigProfileFail(string.Empty);
        }

        private async Task<IEnumerable<ConfigurationProfile>> GetSupportedConfigProfilesAsync()
        {
            var sensorType = Parameters.SensorInfo.SensorTypeKey.SensorType;
            var supportedAssets = await _packageDrop.GetSensorTypeAsync(sensorType);

            // Null when the repository has no entry for this sensor type.
            return supportedAssets?.ConfigurationProfiles;
        }

        private async void End(bool isSuccessful, string message = null)
        {
            await _popup.HideProgressAsync();

            if (isSuccessful)
            {
                Callback?.OnSelectConfigProfileSuccess(_selectedProfile);
            }
            else
            {
                Callback?.OnSelectConfigProfileFail(message);
            }
        }

        /// <summary>
        /// The job's result goes straight to End, so a failure carries the job's own message.
        /// </summary>
        void Sensors.Contracts.Jobs.ChangeAssetType.ICallback.OnJobEnd(bool isSuccessful, string message)
        {
            End(isSuccessful, message);
        }
    }
}
