/*
 * Adds a user-entered label to an asset. It refuses when the asset already has three or more
 * labels; otherwise it opens a label popup, rejects a name the asset already has (ignoring case),
 * and posts the new label to the asset API. On success the label value returned by the server is
 * added to a new copy of the asset's list and the asset is saved locally; on failure an error
 * message is shown. Progress is shown before the call and hidden in both result handlers.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;


namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class AddLabelUseCase : IUseCase<AssetExtendedResponse>
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly AssetRepository _assetRepo;

        public AddLabelUseCase(IApiInvoker apiInvoker, IPopupManager popup, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _popup = popup;
            _localization = localization;
            _assetRepo = new AssetRepository();
        }

        public async Task ExecuteAsync(AssetExtendedResponse input)
        {
            // A null label list gives a null count, which fails this comparison, so an asset with
            // no labels goes on to the popup.
            if (input.Labels?.Count >= 3)
            {
                await _popup.ShowMessageAsync(_localization.GetString("Error_AddLabel_MoreThan3"));
            }
            else
            {
                await _popup.ShowAddLabelPopupAsync(async (DialogResult result, string label) =>
                {
                    if (result == DialogResult.Ok)
                    {
                        // Comparing with true lets a null label list through, so the first label can be added.
                        if (input.Labels?.Contains(label,StringComparer.OrdinalIgnoreCase) == true)
                        {
                            await _popup.ShowMessageAsync(_localization.GetString("Error_AddLabel_AlreadyDefined"));
                        }
                        else
                        {
                            await _popup.ShowProgressAsync();
                            await AddLabelAsync(input, new AssetLabelAddRequest() { LabelValue = label });
                        }
                    }
                });
            }
        }

        public void Stop()
        {
        }

        private async Task AddLabelAsync(AssetExtendedResponse asset, AssetLabelAddRequest label)
        {
            await _apiInvoker.InvokeAsync(AssetApi.AddLabelAsync(asset.AssetID, label).OnSucces(async(AssetLabelResponse response)=>{

                // Appends the value from the server response; a null list is started fresh, and a
                // new list is assigned to the asset before saving.
                var labels = asset.Labels ?? new List<string>();
                labels.Add(response.LabelValue);
                asset.Labels = new List<string>(labels);
                await _assetRepo.PutAsync(asset);
                await _popup.HideProgressAsync();
            }).OnFailure(async(ApiError apiError)=>
            {
                await _popup.HideProgressAsync();
                // Only a label-count-exceeded error shows the server's message; all others show
                // the localized add-label error.
                await _popup.ShowMessageAsync(apiError.ErrorCode == ApiErrorCode.AddLabelAssetLabelCountExceeded ? apiError.Message : _localization.GetString("Error_AddLabel"));
            }));
        }
    }
}
