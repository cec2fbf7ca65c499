/*
 * Validates an activation code's length, posts it with the sensor's identifier to the subscription
 * endpoint and, on success, stores the returned subscription on the sensor detail and saves it
 * locally. The popup manager frames the work: a progress indicator comes first, then either a
 * length error, a success message or the API's error message. The optional callback hears only of
 * success, and only after the local save.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Constants;



namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class ActivateSubscriptionUseCase : IUseCase<ActivateSubscriptionUseCase.Parameters, ActivateSubscriptionUseCase.ICallback>
    {
        
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        /// <summary>
        /// Created by the constructor itself rather than injected, so each instance has its own
        /// repository.
        /// </summary>
        private readonly AssetRepository _assetRepository;

        public ActivateSubscriptionUseCase(
            IApiInvoker apiInvoker, 
            IPopupManager popup,
            ILocalization localization
            )
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _assetRepository = new AssetRepository();
        }

        public async Task ExecuteAsync(Parameters input, ICallback callback = null)
        {
            await _popup.ShowProgressAsync();

            // The code must match the configured length exactly; shorter or longer input never
            // reaches the network.
            if (input.ActivationCode.Length != InputConstraintConstants.ActivationCodeLength)
                await _popup.ShowMessageAsync(_localization.GetString("Error_ActivationCodeLength"));

            else
            {
                await _apiInvoker.InvokeAsync(SensorApi.PostSensorSubscription(input.ActivationCode, input.SensorDetail.SensorIdentifier)
                    .OnSucces(async(SensorSubscriptionDetailsResponse subscription)=>
                   {
                      
                           // The subscription is attached to the sensor detail before saving, so
                           // the repository writes the sensor with its new subscription; the
                           // caller's Parameters object is changed as well.
                           input.SensorDetail.Subscription = subscription;
                       await _assetRepository.SaveSensorSubscriptionAsync(input.SensorDetail);
                       

                       // The callback runs only after the local save has been awaited.
                       callback?.OnActivationSuccess(subscription);

                       await _popup.ShowMessageAndAutoHideAsync(null,
                           _localization.GetString("Success_ActivateSubscription"));
                   })
                    .OnFailure((ApiError apierror)=>
                    {
                        _popup.ShowMessageAsync(apierror.Message);
                    }
                    ));

                await _popup.HideProgressAsync();
            }
        }

        public void Stop()
        {
           
        }

        public class Parameters
        {
            public SensorDetailsResponse SensorDetail { get; set; }
            public string ActivationCode { get; set; }
        }

        public interface ICallback
        {
            void OnActivationSuccess(SensorSubscriptionDetailsResponse sensorSubscriptionDetailsResponse);
        }
    }
}
