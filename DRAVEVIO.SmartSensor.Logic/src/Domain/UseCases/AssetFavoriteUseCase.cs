/*
 * Changes whether an asset is marked as a favourite on the server and keeps the local copy in
 * step. ExecuteAsync shows a progress indicator and sends the new state through the API invoker.
 * It hides the indicator once the invoker's call has finished. On success it updates the caller's
 * asset object, stores it in the local asset repository and reports the new state. On failure it
 * shows a message and reports the failure.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class AssetFavoriteUseCase : IUseCase<AssetFavoriteUseCase.Parameter, AssetFavoriteUseCase.ICallback>
    {
        public interface ICallback
        {
            void OnFavoriteOperationSuccess(bool newState);
            void OnFavoriteOperationFail();
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            public bool IsFavorite { get; set; }
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly ILocalization _localization;
        private readonly IPopupManager _popup;
        private readonly AssetRepository _assetRepo;

        /// <summary>
        /// Set on each ExecuteAsync call and read by the API handlers, so the handlers see the
        /// request that started them.
        /// </summary>
        private ICallback _callback;
        private Parameter _parameter;

        public AssetFavoriteUseCase(IApiInvoker apiInvoker,
                                    ILocalization localization,
                                    IPopupManager popup)
        {
            _apiInvoker = apiInvoker;
            _localization = localization;
            _popup = popup;

            _assetRepo = new AssetRepository();
        }

        public async Task ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;
            _callback = callback;

            await _popup.ShowProgressAsync();

            await _apiInvoker.InvokeAsync(AssetApi.ChangeFavoriteState(parameter.Asset, parameter.IsFavorite)
                                            .OnSuccesAsync(async (bool response) =>
                                            {
                                                // The caller's own asset object is changed, so any
                                                // view holding that instance shows the new state
                                                // before it is stored.
                                                _parameter.Asset.IsFavorite = _parameter.IsFavorite;

                                                // The whole asset, not just the flag, is written to
                                                // the repository so the local copy matches the
                                                // object in memory.
                                                await _assetRepo.PutAsync(_parameter.Asset);

                                                _callback?.OnFavoriteOperationSuccess(_parameter.IsFavorite);
                                            })
                                            .OnFailureAsync(async (ApiError apiError) =>
                                            {
                                                // A resource-not-found error shows the server's own
                                                // message, and any other error shows the localized
                                                // generic text. The message is shown with no title.
                                                await _popup.ShowMessageAsync(null, apiError.ErrorCode == ApiErrorCode.COMMON_ResourceNotFound ? apiError.Message : _localization.GetString("Error_Common"));

                                                _callback?.OnFavoriteOperationFail();
                                            }));

            // Runs once the invoker's call has finished, so the indicator stays up while the
            // success or failure handler stores data or shows its message.
            await _popup.HideProgressAsync();
        }

        public void Stop()
        {
        }
    }
}
