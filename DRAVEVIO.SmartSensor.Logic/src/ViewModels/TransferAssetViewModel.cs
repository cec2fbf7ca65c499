/*
 * Moves an asset either to another asset group or to a user identified by email. OnCreate reads
 * TransferAssetParameters, allows user transfer only for an asset with group ID 0, and loads every
 * other group sorted by name. Each input setter recomputes CanBeDone. CmdTransfer sets
 * _isTransferring, checks that the chosen target is filled in, and TransferAsync checks the
 * network, shows progress and runs TransferAssetUseCase with this as callback. OnTransferSucces or
 * OnTransferFail then hides the progress. _isTransferring is cleared on each failure path; after
 * success it stays set while the page navigates away.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Network;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public class TransferAssetViewModel : PageBaseViewModel, TransferAssetUseCase.ICallback
    {
        public IEnumerable<AssetGroupResponse> AssetGroups
        {
            get { return Get<IEnumerable<AssetGroupResponse>>(); }
            set { Set(value); }
        }

        public string UserEmail
        {
            get { return Get<string>(); }
            set
            {
                Set(value);
                // UserEmail, SelectedAssetGroup and TransferToUser all call ValidateInputs, so
                // CanBeDone always reflects the latest combination of inputs.
                ValidateInputs();
            }
        }

        public AssetGroupResponse SelectedAssetGroup
        {
            get { return Get<AssetGroupResponse>(); }
            set
            {
                Set(value);
                ValidateInputs();
            }
        }

        public bool TransferToUser
        {
            get { return Get<bool>(); }
            set
            {
                Set(value);
                ValidateInputs();
            }
        }

        public bool CanBeDone
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool IsUserTransferEnabled
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        private readonly AssetGroupRepository _groupRepository;
        private readonly TransferAssetUseCase _transferUseCase;
        /// <summary>
        /// Set in OnCreate and read by OnBackRequested, TransferAsync and OnTransferSucces.
        /// </summary>
        private TransferAssetParameters _parameters;
        /// <summary>
        /// Guards CmdTransfer against starting a second transfer while one is running.
        /// </summary>
        private bool _isTransferring;

        public TransferAssetViewModel()
        {
            _transferUseCase = new TransferAssetUseCase(ApiInvoker, SessionStore);
            _groupRepository = new AssetGroupRepository();

            TransferToUser = false;

            // The command's CanExecute reads _isTransferring at the moment it is queried.
            Commands["TransferCommand"] = new Command(CmdTransfer, () => !_isTransferring);
        }

        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            _parameters = navigationData as TransferAssetParameters;

            // Only an asset with AssetGroupID 0 can be transferred to a user: group 0 gives true,
            // group 5 gives false.
            IsUserTransferEnabled = _parameters.Asset.AssetGroupID == 0;
            // The asset's current group is excluded: with groups 1, 2 and 3 and the asset in group
            // 2, the list holds 1 and 3, ordered by AssetGroupName.
            var assetGroups = await _groupRepository.FindAllAsync(x => x.AssetGroupID != _parameters.Asset.AssetGroupID);
            AssetGroups = assetGroups.OrderBy(p => p.AssetGroupName);
        }
        public override void OnBackRequested()
        {
            // A newly created asset returns to the asset list instead of the previous page.
            if (_parameters.IsNewAsset)
            {
                Navigation.ReturnPageAsync<IAssetListPage>();
            }
            else
            {
                base.OnBackRequested();
            }
        }

        private async void CmdTransfer()
        {
            // A repeated tap during a running transfer returns immediately.
            if (_isTransferring)
                return;
            _isTransferring = true;

            // TransferToUser decides which single target is passed; the other argument stays null.
            if (TransferToUser)
            {
                if (!string.IsNullOrEmpty(UserEmail))
                {
                    await TransferAsync(tranferToUser: UserEmail);
                }
                else
                {
                    await Popup.ShowMessageAsync(Localization.GetString("Message_MissingEmailAddress"));
                    // The flag is cleared after the message so the user can fill in the email and
                    // try again.
                    _isTransferring = false;
                }
            }
            else
            {
                if (SelectedAssetGroup != null)
                {
                    await TransferAsync(transferToGroup: SelectedAssetGroup.AssetGroupID);
                }
                else
                {
                    await Popup.ShowMessageAsync(Localization.GetString("Message_MissingAssetGroup"));
                    // As with the email case, clearing the flag lets the user pick a group and
                    // retry.
                    _isTransferring = false;
                }
            }
        }
       
        private async Task TransferAsync(string tranferToUser = null, int? transferToGroup = null )
        {
            // When the network is unavailable this returns before the progress popup is shown, and
            // _isTransferring is cleared.
            if (!Connectivity.IsNetworkAvailable())
            {
                await Popup.ShowMessageAsync(Localization.GetString("Text_TransferAsset"), Localization.GetString("Error_NetworkNotAvailable"));
                _isTransferring = false;
                return;
            }

            await Popup.ShowProgressAsync();
            // The use case reports back through OnTransferSucces or OnTransferFail, which hide the
            // progress popup shown here.
            await _transferUseCase.ExecuteAsync(new TransferAssetUseCase.Parameter() {Asset = _parameters.Asset, TransferToUserEmail = tranferToUser, TransferToGroupId = transferToGroup }, this);
        }

        public async void OnTransferSucces()
        {
            // Listeners for "TransferAssetDone" receive the asset before the progress popup is
            // hidden.
            MessagingUtils.Send(_parameters.Asset, "TransferAssetDone");
            await Popup.HideProgressAsync();
            await Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("SuccessText_AssetTrasferToUser").ToUpper(),
                                                    r =>
                                                    {
                                                        // When the message hides, OnBackRequested picks the
                                                        // asset list for a new asset, or the previous page
                                                        // otherwise.
                                                        OnBackRequested();
                                                    });
        }

        public async void OnTransferFail(ApiError error)
        {
            // Clearing the flag first lets the transfer be retried after the error message.
            _isTransferring = false;
            await Popup.HideProgressAsync();
            await Popup.ShowMessageAsync(error.Message);
        }

        private void ValidateInputs()
        {
            // Example: TransferToUser true with an empty email gives false even if a group is
            // selected; TransferToUser false with a selected group gives true.
            CanBeDone = (TransferToUser && !string.IsNullOrEmpty(UserEmail)) || (!TransferToUser && SelectedAssetGroup != null);
        }
    }

    public class TransferAssetParameters
    {
        public AssetExtendedResponse Asset { get; set; }
        public bool IsNewAsset { get; set; }
    }
}
