/*
 * Deletes an asset after the user confirms in a dialog, optionally resetting its sensor first.
 * ExecuteAsync builds the localized delete reasons, asks ResetSensorUseCase whether a reset is
 * possible, and shows the popup. On OK it stores the chosen comment, reason and reset flag in
 * fields, then either runs the reset with this object as callback or deletes directly.
 * DeleteAssetAsync removes an asset with AssetID 0 only from the local repository; otherwise it
 * calls the server delete API and removes the local copy on success. Every outcome after
 * confirmation hides the progress indicator and shows a message, and success also navigates back
 * once that message closes.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    /// <summary>
    /// Implements ResetSensorUseCase.ICallback so the reset step reports back here before the
    /// delete continues.
    /// </summary>
    public class DeleteAssetUseCase : IUseCase<DeleteAssetUseCase.Parameter>, ResetSensorUseCase.ICallback
    {
        private readonly IApiInvoker _apiInvoker;
        private readonly INavigationManager _navigation;
        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;
        private readonly AssetRepository _assetRepo;
        private readonly ResetSensorUseCase _resetSensorUseCase;

        /// <summary>
        /// The parameter is set when ExecuteAsync starts; the reset flag, reason id and comment
        /// come from the dialog and feed the server delete request.
        /// </summary>
        private Parameter _parameter;
        private bool _resetSensor;
        private int _deleteReasonId;
        private string _comment;
                
        public DeleteAssetUseCase(IApiInvoker apiInvoker, INavigationManager navigation, IPopupManager popup, ILocalization localization)
        {
            _apiInvoker = apiInvoker;
            _navigation = navigation;
            _popup = popup;
            _localization = localization;

            _assetRepo = new AssetRepository();
            _resetSensorUseCase = new ResetSensorUseCase(apiInvoker);
        }
                               
        public async Task ExecuteAsync(Parameter parameter)
        {
            // Must be set before CreateDeleteReasons, because GetLocalizedReason reads
            // _parameter.Asset.AssetType.
            _parameter = parameter;

            var deleteReasons = CreateDeleteReasons();
            // Decides whether the dialog offers the reset option.
            var canResetSensor = await _resetSensorUseCase.IsSupportedAsync(parameter.Asset.SensorTypeKey, parameter.Asset.FirmwareVersion);
            await _popup.ShowDeleteAssetPopupAsync(parameter.Asset.AssetName, canResetSensor, deleteReasons, async (result, comment, reasonId, resetSensor) =>
            {
                // Any result other than Ok does nothing, and no progress indicator is shown.
                if (result == DialogResult.Ok)
                {
                    _comment = comment;
                    _deleteReasonId = reasonId;
                    _resetSensor = resetSensor;

                    await _popup.ShowProgressAsync();

                    if (resetSensor)
                    {
                        await _resetSensorUseCase.ExecuteAsync(new ResetSensorUseCase.Parameter { Asset = parameter.Asset }, this);
                    }
                    else
                    {
                        await DeleteAssetAsync();
                    }
                }
            });
        }

        /// <summary>
        /// Nothing is cancelled here; a running reset or delete request continues.
        /// </summary>
        public void Stop() { }

        /// <summary>
        /// Deletion proceeds only after a successful reset; a failed reset leaves the asset in
        /// place.
        /// </summary>
        public async void OnResetSensorSuccess()
        {
            await DeleteAssetAsync();
        }

        public void OnResetSensorFail()
        {
            OnResetFail();
        }

        private async Task DeleteAssetAsync()
        {
            // An asset with AssetID 0 is removed only from the local repository, so the reason and
            // comment are sent nowhere.
            var onlyRemoteAsset = _parameter.Asset.AssetID == 0;
            if (onlyRemoteAsset)
            {
                await _assetRepo.DeleteAsync(_parameter.Asset);
                OnSuccess();
            }
            else
            {
                // ResetTimestamp is the UTC time of the request and is sent even when ResetSensor
                // is false.
                var deleteAssetRequest = new DeleteAssetRequest
                {
                    AssetId = _parameter.Asset.AssetID,
                    AssetName = _parameter.Asset.AssetName,
                    ReasonID = _deleteReasonId,
                    Comment = _comment,
                    ResetSensor = _resetSensor,
                    ResetTimestamp = System.DateTime.UtcNow
                };

                await _apiInvoker.InvokeAsync(
                    AssetApi.DeleteAsset(deleteAssetRequest)
                    .OnSucces(async response =>
                    {
                        // The local copy is removed only after the server confirms, so a failed
                        // delete keeps the asset locally.
                        await _assetRepo.DeleteAsync(_parameter.Asset);
                        OnSuccess();
                    })
                    .OnFailure(apiError =>
                    {
                        // The API error details are discarded; the user sees only the generic
                        // delete-failure text.
                        OnDeleteFail();
                    })
                );
            }
        }

        /// <summary>
        /// Navigation back waits until the auto-hiding success message has closed.
        /// </summary>
        private async void OnSuccess()
        {
            await _popup.HideProgressAsync();
            await _popup.ShowMessageAndAutoHideAsync(
                title: null, 
                message: _localization.GetString("Text_DeleteAssetSuccess"),
                closedCallback: async result =>
                {
                    await _navigation.GoBackAsync();
                }
            );
        }

        private async void OnResetFail()
        {
            await _popup.HideProgressAsync();
            await _popup.ShowMessageAsync(
                _localization.GetString("Text_ResetFail")
            );
        }

        private async void OnDeleteFail()
        {
            await _popup.HideProgressAsync();
            await _popup.ShowMessageAsync(
                _localization.GetString("Text_DeleteFail")
            );
        }

        /// <summary>
        /// Each item's id is the enum's integer value, so the reasonId returned by the dialog maps
        /// back to a DeletetionReason; the list order is the display order.
        /// </summary>
        private IEnumerable<MenuItemModel> CreateDeleteReasons()
        {
            return new List<MenuItemModel>
            {
                new MenuItemModel(GetLocalizedReason(DeletetionReason.AssetUpgrade), (int)DeletetionReason.AssetUpgrade),
                new MenuItemModel(GetLocalizedReason(DeletetionReason.SensorChange), (int)DeletetionReason.SensorChange),
                new MenuItemModel(GetLocalizedReason(DeletetionReason.BrokenAsset), (int)DeletetionReason.BrokenAsset),
                new MenuItemModel(GetLocalizedReason(DeletetionReason.Other), (int)DeletetionReason.Other),
                new MenuItemModel(GetLocalizedReason(DeletetionReason.Maintenance), (int)DeletetionReason.Maintenance)
            };
        }

        private string GetLocalizedReason(DeletetionReason reasonType)
        {
            // The resource key is built from the enum name, e.g. Other gives "DeleteReason_Other",
            // so renaming an enum member needs a matching resource.
            var resourceName = "DeleteReason_" + reasonType.ToString();
            var reasonName = _localization.GetString(resourceName);

            // The texts for AssetUpgrade, Maintenance and BrokenAsset are format strings whose {0}
            // receives the asset type's enum name; Other and SensorChange are used as they are.
            switch (reasonType)
            {
                case DeletetionReason.AssetUpgrade:
                case DeletetionReason.Maintenance:
                case DeletetionReason.BrokenAsset: return string.Format(reasonName, _parameter.Asset.AssetType.ToString());

                case DeletetionReason.Other:
                case DeletetionReason.SensorChange: return reasonName;

                // Any other value yields an empty label.
                default: return "";
            }
        }

        /// <summary>
        /// Carries the asset to delete; its name, sensor type, firmware, type and id are all read
        /// during the run.
        /// </summary>
        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
        }
    }
}
