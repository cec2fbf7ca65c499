/*
 * Drives a screen where the user enters an asset's name, serial number, description and plant,
 * either for a new asset or to edit an existing one, as chosen by the navigation parameters'
 * action. OnCreate fills the entries from the passed asset, sets up the picture, and builds a
 * plant dropdown from locally stored plants and sites merged with nearby sites fetched for the
 * device position. Sub-pages for adding a plant, choosing pictures and scanning a QR code each get
 * a parameter object kept in a field, and OnStart reads what those pages left in them. The Done
 * command loads default nameplate data where needed, validates the entries, then edits the asset,
 * adds it or moves on to the nameplate page. Results from the add and edit use cases come back
 * through the callback methods, which hide the progress popup and navigate away.
 */
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.EventArgs;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Network.Apis;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Implements both use-case callback interfaces so that EditAsset and AddAsset can pass this
    /// instance to ExecuteAsync and receive the success or error call.
    /// </summary>
    public class AddAssetViewModel : PageBaseViewModel, EditAssetUseCase.ICallback, AddAssetUseCase.ICallback
    {
        private readonly PlantRepository _plantRepo;

        private readonly AddAssetUseCase _addAssetUseCase;
        private readonly EditAssetUseCase _editAssetUseCase;

        private readonly PackageDropRepository _packageDropRepo;

        /// <summary>
        /// Navigation data received in OnCreate; it also works as output, since AssetName, Plant,
        /// Nameplate and IsAssetUpdatedResult are written back to it and the same object is passed
        /// on to the nameplate page.
        /// </summary>
        private EditNameplateParameters _parameters;

        /// <summary>
        /// Both lists are kept after building the dropdown so ValidateData can map the chosen menu
        /// item back to a PlantResponse.
        /// </summary>
        private IEnumerable<PlantResponse> _localPlantsAndSites;
        private IEnumerable<PlantResponse> _nearbySites;

        /// <summary>
        /// Set only by the SelectPlant command and cleared in ValidateData; changing
        /// SelectedPlantIndex does not set it.
        /// </summary>
        private IMenuItemModel _selectedPlant;
        /// <summary>
        /// Created on first use and then reused, so pictures chosen earlier survive when the
        /// picture page is opened again.
        /// </summary>
        private AssetPictureParameters _pictureParameters;
        /// <summary>
        /// A non-null value with an AddedPlantUniqueId makes OnStart rebuild the plant list and
        /// preselect that plant.
        /// </summary>
        private AddPlantParameters _addPlantParameters;
        /// <summary>
        /// While non-null, a second scan cannot be started; HandleQRCode clears it after reading
        /// the result.
        /// </summary>
        private BarcodeScanParameters _barcodeScanParameters;

        public List<IMenuItemModel> PlantList
        {
            get { return Get<List<IMenuItemModel>>(nameof(PlantList)); }
            set { Set(value, nameof(PlantList)); }
        }

        public string AssetName
        {
            get { return Get<string>(nameof(AssetName)); }
            set { Set(value, nameof(AssetName)); }
        }

        public string SerialNumber
        {
            get { return Get<string>(nameof(SerialNumber)); }
            set { Set(value, nameof(SerialNumber)); }
        }

        public string Description
        {
            get { return Get<string>(nameof(Description)); }
            set { Set(value, nameof(Description)); }
        }

        /// <summary>
        /// Index into PlantList, where index 0 is the group header; FindIndex gives -1 when an id
        /// is not in the list.
        /// </summary>
        public int SelectedPlantIndex
        {
            get { return Get<int>(nameof(SelectedPlantIndex)); }
            set { Set(value, nameof(SelectedPlantIndex)); }
        }

        public string PageTitle
        {
            get { return Get<string>(nameof(PageTitle)); }
            set { Set(value, nameof(PageTitle)); }
        }

        public bool ShowPlant
        {
            get { return Get<bool>(nameof(ShowPlant)); }
            set { Set(value, nameof(ShowPlant)); }
        }

        public bool ShowSerialNumber
        {
            get { return Get<bool>(nameof(ShowSerialNumber)); }
            set { Set(value, nameof(ShowSerialNumber)); }
        }

        public bool IsSerialNumberQRCodeEnabled
        {
            get { return Get<bool>(nameof(IsSerialNumberQRCodeEnabled)); }
            set { Set(value, nameof(IsSerialNumberQRCodeEnabled)); }
        }

        public IAssetImageSet AssetImageSet
        {
            get { return Get<IAssetImageSet>(nameof(AssetImageSet)); }
            set { Set(value, nameof(AssetImageSet)); }
        }

        public AssetTypeId AssetType
        {
            get { return Get<AssetTypeId>(nameof(AssetType)); }
            set { Set(value, nameof(AssetType)); }
        }

        public bool IsServISManaged
        {
            get { return Get<bool>(nameof(IsServISManaged)); }
            set { Set(value, nameof(IsServISManaged)); }
        }

        /// <summary>
        /// Use cases are built from the base class services, and each command is stored under a key
        /// name for the view to bind to.
        /// </summary>
        public AddAssetViewModel() : base()
        {
            _addAssetUseCase = new AddAssetUseCase(ApiInvoker, SessionStore, Localization);
            _editAssetUseCase = new EditAssetUseCase(ApiInvoker);

            _plantRepo = new PlantRepository();

            _packageDropRepo = new PackageDropRepository();

            Commands["Done"] = new Command(CmdDone);
            Commands["SelectPlant"] = new Command<IMenuItemModel>(CmdSelectPlant);
            Commands["AddAssetPicture"] = new Command(CmdAddAssetPicture);
            Commands["AddPlant"] = new Command(CmdAddPlant);
            Commands["ReadAssetSerialNoQrCode"] = new Command(CmdReadAssetSerialNoQrCode);
        }

        /// <summary>
        /// Expects navigationData to be EditNameplateParameters, since every later step
        /// dereferences it. InitializeEntries must run first because it sets ShowPlant, which
        /// InitializePlantListAsync checks. InitializeAssetPicture is not awaited, so its image
        /// download can finish after the plant list.
        /// </summary>
        public async override void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);

            _parameters = navigationData as EditNameplateParameters;

            InitializeEntries();
            InitializeAssetPicture();
            await InitializePlantListAsync();

            // The sensor mounting popup appears only when a new asset is being added for a motor
            // sensor type.
            if (_parameters.Action == EditNameplateParameters.NameplateAction.NewAsset
                && _parameters.SensorTypeKey.AssetType == AssetTypeId.Motor)
            {
                ShowMotorSensorMountingPopup();
            }

            bool isSerialNumberQRCodeAppConfigActivated = await _packageDropRepo.IsAppConfigurationEnabled(AppConfigKey.EnableQRCodeSerialNumber);
            // QR scanning of the serial number needs both the app configuration flag and an asset
            // with no ServIS installation id.
            IsSerialNumberQRCodeEnabled = isSerialNumberQRCodeAppConfigActivated && AssetUtils.GetServisInstallationId(_parameters.Asset) == null;
        }

        /// <summary>
        /// When this page shows again after a sub-page, the add-plant and barcode parameters tell
        /// what happened there.
        /// </summary>
        public async override void OnStart()
        {
            base.OnStart();

            if (_addPlantParameters?.AddedPlantUniqueId != null)
            {
                await InitializePlantListAsync();
            }

            if (_barcodeScanParameters != null)
            {
                HandleQRCode();
            }
        }

        /// <summary>
        /// Editing plain asset values goes straight back; the other actions first ask the user to
        /// confirm leaving.
        /// </summary>
        public async override void OnBackRequested()
        {
            if (_parameters.Action == EditNameplateParameters.NameplateAction.EditAssetValues)
            {
                await Navigation.GoBackAsync();
            }
            else
            {
                ShowAbortConfirmationPopup();
            }
        }

        /// <summary>
        /// The asset may be null for a new asset, hence the null-conditional reads, but both edit
        /// actions read _parameters.Asset.SensorRange directly and so need an asset. An action
        /// outside the three listed throws and ends OnCreate.
        /// </summary>
        private void InitializeEntries()
        {
            AssetName = _parameters.Asset?.AssetName;
            SerialNumber = _parameters.Asset?.SerialNumber;
            Description = _parameters.Asset?.Description;

            AssetType = _parameters.SensorTypeKey.AssetType;

            ShowSerialNumber = AssetUtils.IsAssetSerialNumberSupported(_parameters.SensorTypeKey.AssetType);

            IsServISManaged = !string.IsNullOrEmpty(AssetUtils.GetServisInstallationId(_parameters.Asset));

            switch (_parameters.Action)
            {
                case EditNameplateParameters.NameplateAction.NewAsset:
                    PageTitle = Localization.GetString("Title_Add_Asset");
                    ShowPlant = true;
                    break;
                case EditNameplateParameters.NameplateAction.EditMandatoryValues:
                case EditNameplateParameters.NameplateAction.EditAssetValues:
                    PageTitle = Localization.GetString("Title_Edit_Asset");
                    // For an edited asset of the HANA sensor range the plant dropdown is hidden,
                    // and IsValidData then does not require a plant.
                    ShowPlant = _parameters.Asset.SensorRange != SensorCategory.HANA;
                    break;
                default:
                    throw new NotSupportedException("The Action type is not supported for Add asset screen!");
            }
        }

        /// <summary>
        /// Does nothing when the plant dropdown is hidden, so PlantList stays unset in that case.
        /// </summary>
        private async Task InitializePlantListAsync()
        {
            if (ShowPlant)
            {
                await Popup.ShowProgressAsync();

                _localPlantsAndSites = await _plantRepo.GetAllAsync();
                _nearbySites = await GetNearbySitesAsync();

                // The first item is a group header with id -1, which is why valid selections start
                // at index 1.
                PlantList = new List<IMenuItemModel> { new MenuItemModel(Localization.GetString("Dropdown_Plant_Title"), -1, MenuItemType.Group) };
                IEnumerable<IMenuItemModel> plantAndSiteMenuItems = GetPlantAndSiteMenuItems(_localPlantsAndSites, _nearbySites);
                if (plantAndSiteMenuItems != null)
                {
                    PlantList.AddRange(plantAndSiteMenuItems);
                }

                // A plant just created on the add-plant page takes precedence over the plant
                // passed in, and the parameters are cleared so a later OnStart does not rebuild
                // the list again.
                if (_addPlantParameters?.AddedPlantUniqueId != null)
                {
                    SelectedPlantIndex = PlantList.FindIndex(p => p.UniqueId == _addPlantParameters.AddedPlantUniqueId);
                    _addPlantParameters = null;
                }
                else if (_parameters.Plant?.UniqueID != null)
                {
                    SelectedPlantIndex = PlantList.FindIndex(p => p.UniqueId == _parameters.Plant.UniqueID);
                }

                await Popup.HideProgressAsync();
            }
        }

        /// <summary>
        /// Runs only while no image set exists. The asset itself serves as the image set when
        /// present, then any set passed in, then an empty one; the image is downloaded only for an
        /// asset that already has a UniqueID.
        /// </summary>
        private async void InitializeAssetPicture()
        {
            if (AssetImageSet == null)
            {
                AssetImageSet = _parameters.Asset ?? _parameters.AssetImageSet ?? new AssetImageSet();

                if (AssetImageSet.AssetImageSource == null && _parameters.Asset?.UniqueID != null)
                {
                    AssetImageSet.AssetImageSource = await PictureUtils.GetAssetImageAsync(ApiInvoker, _parameters.Asset);
                }
            }
        }

        /// <summary>
        /// Entries with a SiteIdentifier are managed sites and entries without are unmanaged
        /// plants. Managed sites come first, then plants, each group ordered by label.
        /// </summary>
        private IEnumerable<IMenuItemModel> GetPlantAndSiteMenuItems(IEnumerable<PlantResponse> localPlantsAndSites, IEnumerable<PlantResponse> nearbySites)
        {
            IEnumerable<IMenuItemModel> localPlants = Enumerable.Empty<IMenuItemModel>();
            IEnumerable<IMenuItemModel> localSites = Enumerable.Empty<IMenuItemModel>();

            IEnumerable<PlantResponse> siteResponses = Enumerable.Empty<PlantResponse>();

            if (localPlantsAndSites != null)
            {
                siteResponses = localPlantsAndSites.Where(l => l.SiteIdentifier != null);

                localPlants = localPlantsAndSites.Where(p => p.SiteIdentifier == null)
                    .Select(p => new MenuItemModel(p.PlantName, p.UniqueID, MenuItemType.Item, "site_unmanaged"))
                    .OrderBy(p => p.Label);
            }

            // Local and nearby sites are grouped by SiteIdentifier so a site known from both
            // sources shows once. In each group an entry with a UniqueID wins, otherwise the first
            // entry is used with its SiteIdentifier as the menu id. A local entry (UniqueID U1,
            // site S1) plus a nearby entry for S1 without UniqueID gives one item with id U1; a
            // nearby-only site S2 gives id S2.
            localSites = siteResponses.Concat(nearbySites ?? Enumerable.Empty<PlantResponse>())
                    .GroupBy(p => p.SiteIdentifier)
                    .Select(p => 
                    {
                        PlantResponse p1 = p.FirstOrDefault(q => q.UniqueID != null) ?? p.First();
                        return new MenuItemModel(p1.PlantName, p1.UniqueID ?? p1.SiteIdentifier, MenuItemType.Item, "site_managed");
                    })
                    .OrderBy(p => p.Label);

            return localSites.Concat(localPlants);
        }

        /// <summary>
        /// Returns null for users who are not managed, when offline, when no position is found, or
        /// when the call does not succeed, because nearbySites is set only in the success callback.
        /// </summary>
        private async Task<IEnumerable<PlantResponse>> GetNearbySitesAsync()
        {
            if (SessionStore.AuthSession?.IsManagedUser != true || !Connectivity.IsNetworkAvailable())
            {
                return null;
            }

            IEnumerable<PlantResponse> nearbySites = null;

            Plugin.Geolocator.Abstractions.Position position = await LocationUtils.GetCurrentPositionAsync();
            if (position != null)
            {
                // Invariant culture keeps a dot as the decimal separator, so 47.5 is sent as
                // "47.5" and not "47,5" on devices with a comma locale.
                string latitude = position.Latitude.ToString(CultureInfo.InvariantCulture);
                string longitude = position.Longitude.ToString(CultureInfo.InvariantCulture);

                await ApiInvoker.InvokeAsync(SiteApi.GetNearbySiteList(latitude, longitude).OnSucces(sites => nearbySites = sites));
            }

            return nearbySites;
        }

        /// <summary>
        /// For every action except EditAssetValues, default nameplate data is loaded before
        /// validating, so it is ready for AddAsset or the nameplate page; the call happens even
        /// when validation then fails.
        /// </summary>
        private async void CmdDone()
        {
            if (_parameters.Action != EditNameplateParameters.NameplateAction.EditAssetValues)
            {
                await GetDefaultNameplateDataFromServerAsync();
            }

            ValidateData();
        }

        /// <summary>
        /// A fresh parameter object is created each time; OnStart checks it for an added plant id.
        /// </summary>
        private async void CmdAddPlant(object obj)
        {
            _addPlantParameters = new AddPlantParameters();
            await Navigation.GoPageAsync<IAddPlantPage>(_addPlantParameters);
        }

        private void CmdSelectPlant(IMenuItemModel selectedPlant)
        {
            _selectedPlant = selectedPlant;
        }

        /// <summary>
        /// For a new asset, pictures are not saved on the picture page; their UnsavedPicturesResult
        /// is sent later by AddAsset as PictureRequests. The list starts from the parameters'
        /// AddPictureRequests.
        /// </summary>
        private void CmdAddAssetPicture()
        {
            if (_pictureParameters == null)
            {
                _pictureParameters = new AssetPictureParameters
                {
                    Asset = _parameters.Asset,
                    AssetTypeId = _parameters.SensorTypeKey.AssetType,
                    AssetImageSet = AssetImageSet,
                    RequestedPictureTypes = RequestedPictureTypes.Asset,
                    SavePictures = _parameters.Action != EditNameplateParameters.NameplateAction.NewAsset,
                    UnsavedPicturesResult = _parameters.AddPictureRequests
                };
            }

            Navigation.GoPageAsync<IPictureListPage>(_pictureParameters);
        }

        /// <summary>
        /// The progress popup covers the camera permission check. When permission is denied no page
        /// opens and the field stays null, so the command can be tried again.
        /// </summary>
        private async void CmdReadAssetSerialNoQrCode()
        {
            if (_barcodeScanParameters == null)
            {
                await Popup.ShowProgressAsync();

                if (await PermissionUtils.CheckPermissionAsync(PermissionType.Camera))
                {
                    _barcodeScanParameters = new BarcodeScanParameters
                    {
                        IsEnterQRCodeEnabled = false,
                        Title = Localization.GetString("Title_SerialNumber")
                    };

                    await Navigation.GoPageAsync<IBarcodeScanPage>(_barcodeScanParameters);
                }

                await Popup.HideProgressAsync();
            }
        }

        /// <summary>
        /// All entries are copied to _parameters before dispatching. EditAssetValues edits
        /// directly; NewAsset goes to the nameplate page when that page supports the sensor type,
        /// otherwise adds at once; the remaining allowed action, EditMandatoryValues, goes to the
        /// nameplate page.
        /// </summary>
        private async void ValidateData()
        {
            if (IsValidData())
            {
                _parameters.AssetName = AssetName;
                _parameters.SerialNumber = SerialNumber;
                _parameters.Description = Description;
                if (_selectedPlant != null)
                {
                    // Local entries are matched by UniqueID and nearby ones by SiteIdentifier,
                    // matching the ids that GetPlantAndSiteMenuItems gave the menu items.
                    _parameters.Plant = _localPlantsAndSites?.FirstOrDefault(p => p.UniqueID == _selectedPlant.UniqueId)
                        ?? _nearbySites?.FirstOrDefault(p => p.SiteIdentifier == _selectedPlant.UniqueId);
                    if (_parameters.Plant == null)
                    {
                        // The chosen entry is in neither list any more, so the plant is chosen
                        // again.
                        _selectedPlant = null;
                        await Popup.ShowMessageAsync(Localization.GetString("Dialog_Complete_All_Fields"), true, false);
                        return;
                    }
                }

                if (_parameters.Action == EditNameplateParameters.NameplateAction.EditAssetValues)
                {
                    EditAsset();
                }
                else if (_parameters.Action == EditNameplateParameters.NameplateAction.NewAsset)
                {
                    if (EditNameplatePageViewModel.IsSupported(_parameters.SensorTypeKey))
                    {
                        _parameters.AssetImageSet = AssetImageSet;
                        await Navigation.GoPageAsync<IEditNameplatePage>(_parameters);
                    }
                    else
                    {
                        AddAsset();
                    }
                }
                else
                {
                    await Navigation.GoPageAsync<IEditNameplatePage>(_parameters);
                }
            }
            else
            {
                await Popup.ShowMessageAsync(Localization.GetString("Dialog_Complete_All_Fields"), true, false);
            }
        }

        /// <summary>
        /// The request starts from the current asset and is overwritten with the entries; with no
        /// plant chosen, the asset keeps its current plant id and unique id. The progress popup is
        /// hidden in the callbacks.
        /// </summary>
        private async void EditAsset()
        {
            await Popup.ShowProgressAsync();

            var editAssetParameters = new EditAssetUseCase.Parameters
            {
                Asset = _parameters.Asset,
                EditRequest = new EditAssetRequest(_parameters.Asset)
                {
                    AssetName = AssetName,
                    SerialNumber = SerialNumber,
                    Description = Description,
                    PlantID = _parameters.Plant?.PlantID ?? _parameters.Asset.PlantID,
                    PlantUniqueID = _parameters.Plant?.UniqueID ?? _parameters.Asset.PlantUniqueID
                }
            };

            await _editAssetUseCase.ExecuteAsync(editAssetParameters, this);
        }

        /// <summary>
        /// The flag is set on the shared parameters object, which the page that opened this one
        /// holds. Going back happens after the auto-hiding message closes.
        /// </summary>
        public async void OnEditAssetSuccess(AssetExtendedResponse response)
        {
            _parameters.IsAssetUpdatedResult = true;

            await Popup.HideProgressAsync();
            await Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("Text_EditAssetSuccess"), (DialogResult r) =>
            {
                Navigation.GoBackAsync();
            });
        }

        /// <summary>
        /// After an error the user confirms with OK and the page also goes back.
        /// </summary>
        public async void OnEditAssetError(ApiError error)
        {
            await Popup.HideProgressAsync();
            await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), error.Message, null, Localization.GetString("Button_OK"), (DialogResult r) =>
            {
                Navigation.GoBackAsync();
            }, false);
        }

        /// <summary>
        /// Organization id falls back to 0 when no session exists; the asset type name comes from
        /// the local package repository. Picture requests are null when the picture page was never
        /// opened.
        /// </summary>
        private async void AddAsset()
        {
            await Popup.ShowProgressAsync();

            AssetExtendedResponse assetToAdd = AssetUtils.BuildNewAsset(_parameters, SessionStore.AuthSession?.OrganizationID ?? 0, await _packageDropRepo.GetAssetTypeName(_parameters.SensorTypeKey.AssetType), _parameters.Nameplate);
            AddAssetParameters addAssetParameters = new AddAssetParameters { AddAssetRequest = assetToAdd, PictureRequests = _pictureParameters?.UnsavedPicturesResult, FeatureRequests = _parameters.SensorFeatureRequests };

            await _addAssetUseCase.ExecuteAsync(addAssetParameters, this);
        }

        public async void OnAddAssetSuccess(AssetExtendedResponse response)
        {
            await Popup.HideProgressAsync();

            // Transferring the new asset is offered only online and for a non-private
            // organization; Yes opens the transfer page with the created asset, any other answer
            // returns to the asset list.
            if (Connectivity.IsNetworkAvailable() && !SessionStore.AuthSession.IsPrivateOrganization)
            {
                await Popup.ShowAddAssetSuccessPopupAsync(dialogResult =>
                {
                    if (dialogResult == DialogResult.Yes)
                    {
                        TransferAssetParameters transferAssetPageParameters = new TransferAssetParameters() { Asset = response, IsNewAsset = true };
                        Navigation.GoPageAsync<ITransferAssetPage>(transferAssetPageParameters);
                    }
                    else
                    {
                        Navigation.ReturnPageAsync<IAssetListPage>();
                    }
                });
            }
            else
            {
                await Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("Text_AddAssetSuccess"), (DialogResult r) =>
                {
                    Navigation.ReturnPageAsync<IAssetListPage>();
                });
            }
        }

        /// <summary>
        /// Any add error ends on the asset list after the user confirms.
        /// </summary>
        public async void OnAddAssetError(ApiError error, string errorMessage)
        {
            await Popup.HideProgressAsync();
            await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), errorMessage, null, Localization.GetString("Button_OK"), (DialogResult r) =>
            {
                Navigation.ReturnPageAsync<IAssetListPage>();
            }, false);
        }

        /// <summary>
        /// A name is always required, a plant only while the dropdown is shown, and a serial number
        /// only when the asset type supports one. With the plant shown, a name of "Pump" and
        /// nothing selected, the result is false.
        /// </summary>
        private bool IsValidData()
        {
            bool isValid = !string.IsNullOrEmpty(AssetName);
            if (ShowPlant)
            {
                isValid &= (_selectedPlant != null);
            }

            if (ShowSerialNumber)
            {
                isValid &= !string.IsNullOrEmpty(SerialNumber);
            }

            return isValid;
        }

        /// <summary>
        /// The sensor is requested by identifier, sensor type and the serial number as currently
        /// entered; on failure OnDefaultSensorLoaded is not called and the nameplate stays as it
        /// was.
        /// </summary>
        private async Task GetDefaultNameplateDataFromServerAsync()
        {
            await Popup.ShowProgressAsync();

            await ApiInvoker.InvokeAsync(SensorApi.GetSensor(_parameters.SensorIdentifier, _parameters.SensorTypeKey.SensorType, SerialNumber).OnSucces(OnDefaultSensorLoaded));
            await Popup.HideProgressAsync();
        }

        /// <summary>
        /// An empty or missing property list changes nothing; otherwise the server values are
        /// merged into existing nameplate data or become the nameplate.
        /// </summary>
        private void OnDefaultSensorLoaded(SensorResponse sensor)
        {
            if (sensor?.AssetProperties?.Any() == true)
            {
                NameplateData nameplateData = new NameplateData(sensor.AssetProperties);

                if (_parameters.Nameplate != null)
                {
                    _parameters.Nameplate.MergeWith(nameplateData);
                }
                else
                {
                    _parameters.Nameplate = nameplateData;
                }
            }
        }

        /// <summary>
        /// On Cancel the info message is not awaited, so navigating back starts right away.
        /// </summary>
        private async void ShowMotorSensorMountingPopup()
        {
            await Popup.ShowMountedSensorPopupAsync(result =>
            {
                if (result == DialogResult.Cancel)
                {
                    Popup.ShowMessageAsync(Localization.GetString("Title_SensorMountedPopup"), Localization.GetString("Text_SensorMountedPopup"),
                        null, Localization.GetString("Text_Ok"));
                    Navigation.GoBackAsync();
                }
            });
        }

        /// <summary>
        /// Only an Ok result leaves the page; any other result keeps the user here.
        /// </summary>
        private async void ShowAbortConfirmationPopup()
        {
            await Popup.ShowMessageAsync(null, Localization.GetString("Dialog_Add_Asset_Abort"), Localization.GetString("Button_No"), Localization.GetString("Button_Yes"), async dialogResult =>
            {
                if (dialogResult == DialogResult.Ok)
                {
                    await Navigation.GoBackAsync();
                }
            });
        }

        /// <summary>
        /// The serial number is extracted from the scanned code and accepted only up to the maximum
        /// length: a value exactly as long as the limit is accepted, one character more shows the
        /// formatted error and leaves SerialNumber unchanged.
        /// </summary>
        private async void HandleQRCode()
        {
            if(_barcodeScanParameters?.QRCode != null)
            {
                int serialNumberMaxLength = InputConstraintConstants.SerialNumberMaxLength;
                string serialNumberQrcode = AssetUtils.GetAssetSerialNoFromQr(_barcodeScanParameters.QRCode);
                if(serialNumberQrcode.Length <= serialNumberMaxLength)
                {
                    SerialNumber = serialNumberQrcode;
                }
                else
                {
                    string errorMessage = string.Format(Localization.GetString("Error_SerialNumberMaxLength"), serialNumberMaxLength);
                    await Popup.ShowMessageAsync(null, errorMessage);
                }
            }
            // Cleared in every case, including when no code was scanned, so OnStart does not
            // handle the same result twice and the scan command can open a new scanner.
            _barcodeScanParameters = null;
        }
    }
}
