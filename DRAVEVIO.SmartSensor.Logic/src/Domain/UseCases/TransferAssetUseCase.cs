/*
 * Transfers an asset to another user by email, or to another group, through the asset API, then
 * brings the local asset store in line with the result. An email takes precedence when both
 * targets are set, and a parameter with neither throws ArgumentException before any request is
 * made. Success and failure reach the optional callback from the API response handlers, with the
 * ApiError passed through on failure. The parameter and callback are kept in fields so those
 * handlers can reach them.
 */
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases
{
    public class TransferAssetUseCase : IUseCase<TransferAssetUseCase.Parameter, TransferAssetUseCase.ICallback>
    {
        private readonly AssetRepository _assetRepository;
        private readonly IApiInvoker _apiInvoker;
        private readonly ISessionStore _session;

        private Parameter _parameter;
        private ICallback _callback;

        public TransferAssetUseCase(IApiInvoker apiInvoker, ISessionStore session)
        {
            _apiInvoker = apiInvoker;
			_session = session;
            _assetRepository = new AssetRepository();
        }

        public async Task ExecuteAsync(Parameter parameter, ICallback callback = null)
        {
            _parameter = parameter;
            _callback = callback;

            if (!string.IsNullOrEmpty(parameter.TransferToUserEmail))
            {
                await TransferToUserAsync();
            }
            else if (parameter.TransferToGroupId.HasValue)
            {
                await TransferToGroupAsync();
            }
            else
            {
                throw new System.ArgumentException("TransferToUser or TransferToGroup must be set!");
            }
        }

        public void Stop()
        {
            // Do Nothing
        }

        private async Task TransferToUserAsync()
        {
            var requestParameters = new AssetTransferToUserRequest(_parameter.TransferToUserEmail);
			// The API call uses AssetID while the local delete below uses UniqueID, so both must
			// be set on the asset.
			await _apiInvoker.InvokeAsync(AssetApi.TransferAssetToUser(_parameter.Asset.AssetID, requestParameters)
                   .OnSuccesAsync(async (response) =>
                   {
					   // Only users who are not super admins lose the local copy after handing the
					   // asset over; a super admin keeps it in the store.
					   if (!_session.AuthSession.IsSuperAdmin)
					   {
						   await _assetRepository.DeleteByKeyAsync(_parameter.Asset.UniqueID);
					   }
                       // The callback fires only after any local delete has finished.
                       _callback?.OnTransferSucces();
                   })
                   .OnFailure((apiError) =>
                   {
                       _callback?.OnTransferFail(apiError);
                   }));
        }

        private async Task TransferToGroupAsync()
        {
            var transfer = new AssetTransferToGroupRequest(_parameter.TransferToGroupId.Value);
            await _apiInvoker.InvokeAsync(AssetApi.TransferAssetToGroup(_parameter.Asset.AssetID, transfer)
                .OnSuccesAsync(async (response) =>
                {
                    // The caller's asset object is updated before PutAsync, so the stored copy and
                    // the in-memory one both carry the new group.
                    _parameter.Asset.AssetGroupID = transfer.AssetGroupID;
                    await _assetRepository.PutAsync(_parameter.Asset);
                    _callback?.OnTransferSucces();
                })
                .OnFailure((apiError) =>
                {
                    _callback?.OnTransferFail(apiError);
                }));
        }

        public class Parameter
        {
            public AssetExtendedResponse Asset { get; set; }
            public string TransferToUserEmail { get; set; }
            /// <summary>
            /// Nullable so that an unset group can be told apart from a real id. It is only
            /// consulted when TransferToUserEmail is null or empty.
            /// </summary>
            public int? TransferToGroupId { get; set; }
        }

        public interface ICallback
        {
            void OnTransferSucces();
            void OnTransferFail(ApiError error);
        }
    }
}
