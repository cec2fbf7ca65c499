/*
 * Requests that an asset's responsibility be taken by calling the take-responsibility endpoint
 * with the asset's ID while a progress popup is shown. On success it copies the responsible ID and
 * name from the parameter onto the asset, saves the asset to the local repository and shows a
 * congratulation message. On failure it shows an error message. Both handlers read the parameter
 * through the _parameter field, which is set at the start of ExecuteAsync.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class TakeResponsibilityUseCase : IUseCase<TakeResponsibilityUseCase.Parameter>
    {
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }

            /// <summary>
            /// May be null; a null ID is written to the asset as 0 on success.
            /// </summary>
            public int? AssetResponsibleId { get; set; }

            public string AssetResponsibleName { get; set; }
        }

        private readonly IApiInvoker _apiInvoker;
        private readonly ILocalization _localization;
        private readonly IPopupManager _popup;
        private readonly AssetRepository _assetRepo;

        private Parameter _parameter;

        public TakeResponsibilityUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _localization = localization;
            _popup = popup;

            _assetRepo = new AssetRepository();
        }

        public async Task ExecuteAsync(Parameter parameter)
        {
            _parameter = parameter;
            await _popup.ShowProgressAsync();
            await _apiInvoker.InvokeAsync(AssetApi.TakeResponsibility(parameter.Asset.AssetID).OnSuccesAsync(async response =>
            {
                // The asset is changed in place only after the server accepts, so a failed call
                // leaves the asset object and the local database untouched.
                _parameter.Asset.AssetResponsibleID = _parameter.AssetResponsibleId.GetValueOrDefault();
                _parameter.Asset.AssetResponsibleName = _parameter.AssetResponsibleName;

                await _assetRepo.PutAsync(_parameter.Asset);
                await _popup.ShowMessageAsync(_localization.GetString("Text_Congratulations"),
                                              _localization.GetString("Text_TakeResponsibilitySuccessful"));
            }).OnFailureAsync(async apiError =>
            {
                // Only the AssetResponsibilityTaken code shows the server's own message; every
                // other error gets the generic localized text.
                await _popup.ShowMessageAsync(message: apiError.ErrorCode == ApiErrorCode.AssetResponsibilityTaken ? apiError.Message : _localization.GetString("Error_Common"));
            }));

            // Runs after whichever handler fired and closes the progress popup opened above.
            await _popup.HideProgressAsync();
        }

        public void Stop()
        {}
    }
}
