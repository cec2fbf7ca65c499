/*
 * Runs the page where a sensor asset's nameplate values are entered or edited, then saves them
 * through a chain of asynchronous steps. OnCreate reads the navigation parameters and resolves a
 * model builder and a validator keyed by sensor type. It then builds the item list for the chosen
 * action: mandatory, optional or regreasing. The Done command validates every item and may first
 * offer the optional fields. After that, depending on the action, the code writes the nameplate to
 * the sensor, turns synchronization off and adds the plant if it is missing, then adds or edits
 * the asset on the server. Each use case reports back through this class's callback methods, and
 * each callback starts the next step. Failures lead to retry or error dialogs that return to the
 * asset list or the dashboard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.DataModels.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Model.Navigation;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;
using Xamarin.Forms;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    /// <summary>
    /// Implements each use case's callback interface so the view model can pass itself to
    /// ExecuteAsync; the OnXxxSuccess and OnXxxFail methods below continue or stop the save chain.
    /// </summary>
    public class EditNameplatePageViewModel
        : PageBaseViewModel,
            AddAssetUseCase.ICallback,
            EditAssetUseCase.ICallback,
            WriteNameplateUseCase.ICallback,
            AddPlantUseCase.ICallback,
            SetSynchronizationUseCase.ICallback
    {
        /// <summary>
        /// The use cases are built in the constructor from the base class's ApiInvoker,
        /// SessionStore and Localization.
        /// </summary>
        private readonly AddAssetUseCase _addAssetUseCase;
        private readonly EditAssetUseCase _editAssetUseCase;
        private readonly WriteNameplateUseCase _writeNameplateUseCase;
        private readonly AddPlantUseCase _addPlantUseCase;
        private readonly SetSynchronizationUseCase _setSynchronizationUseCase;
        private readonly PackageDropRepository _packageDropRepo;

        /// <summary>
        /// Navigation data, changed in place during the flow: Nameplate is replaced, feature
        /// requests are appended and IsAssetUpdatedResult is set.
        /// </summary>
        private EditNameplateParameters _parameters;
        /// <summary>
        /// Created on the first picture request and then reused, so later visits to the picture
        /// page add to the same AddPictureRequests list.
        /// </summary>
        private AssetPictureParameters _pictureParameters;
        /// <summary>
        /// Both are null until BuildSensorDependencies runs in OnCreate, and every builder or
        /// validator call depends on them.
        /// </summary>
        private INameplateModelBuilder _nameplateBuilder;
        private INameplateValidator _nameplateValidator;
        /// <summary>
        /// Created asynchronously in OnCreate; UpdateSuggestedValue checks for null and skips unit
        /// conversion until it exists.
        /// </summary>
        private MeasurementUnitUtils _measurementUnitUtils;
        /// <summary>
        /// True while a validation error popup or the motor type popup is open;
        /// CmdValidateNameplateValue ignores requests while it is set.
        /// </summary>
        private bool _isPopupShown;
        /// <summary>
        /// Cleared once the optional items are appended, so the next Done on a new asset writes the
        /// nameplate instead of offering the optional fields again.
        /// </summary>
        private bool _isMandatoryPage = true;

        public EditNameplatePageViewModel()
        {
            _addAssetUseCase = new AddAssetUseCase(ApiInvoker, SessionStore, Localization);
            _editAssetUseCase = new EditAssetUseCase(ApiInvoker);
            _writeNameplateUseCase = new WriteNameplateUseCase(ApiInvoker);
            _addPlantUseCase = new AddPlantUseCase(ApiInvoker, Localization);
            _setSynchronizationUseCase = new SetSynchronizationUseCase(ApiInvoker, Localization);
            _packageDropRepo = new PackageDropRepository();

            // The page starts in the edit view at its first item.
            ShowNameplateSummary = false;
            ShowNameplateEdit = true;
            SelectedIndex = 0;

            // Enable Image Edit as a default as capability
            EditImageAllowed = true;
         
            // Each key links a command name to its handler; renaming a key breaks lookups under
            // the old name.
            Commands["OnShowNameplateSummary"] = new Command(CmdShowNameplateSummary);
            Commands["OnDoneButtonClicked"] = new Command(CmdDone);
            Commands["OnSummaryItemSelected"] = new Command<NameplateModel>(CmdSelectSummaryItem);
            Commands["AddNameplatePicture"] = new Command(CmdAddNameplatePicture);
            Commands["OnPageChanged"] = new Command(CmdOnPageChanged);
            Commands["ValidateNameplateValue"] = new Command<string>(CmdValidateNameplateValue);
            Commands["ConvertSuggestedValues"] = new Command<string>(CmdConvertSuggestedValues);
            Commands["OpenBearingDesignationCommand"] = new Command<string>(CmdOpenBearingDesignation);
        }
       
        /// <summary>
        /// Runs as async void, so the base page can show before NameplateList is built;
        /// OnBackRequested checks NameplateList for null for this reason.
        /// </summary>
        public override async void OnCreate(object navigationData)
        {
            base.OnCreate(navigationData);
            // The as cast gives null for any other parameter type, and the next line would then
            // throw.
            _parameters = navigationData as EditNameplateParameters;

            if (_parameters.Action == EditNameplateParameters.NameplateAction.EditRegreasing)
            {
                EditImageAllowed = false;
                NameplateTitle = Localization.GetString("Title_Regreasing");
                NameplateSummary= Localization.GetString("Title_Regreasing");
            }
            else
            {
                NameplateTitle = Localization.GetString("Title_Nameplate");
                NameplateSummary = Localization.GetString("Title_Nameplate_Summary");
            }

            // Created before the list is built so the UpdateSuggestedValues calls below can
            // already convert units.
            _measurementUnitUtils = await MeasurementUnitUtils.CreateAsync();
            // Throws NotSupportedException when the sensor type lacks a registered builder or
            // validator.
            BuildSensorDependencies();
            if (EditImageAllowed)
            {
                LoadImage();
            }
            // Makes sure a nameplate object exists so MergeWith and the builder calls have one to
            // work on.
            if (_parameters.Nameplate == null)
            {
                _parameters.Nameplate = new NameplateData();
            }
            if (_parameters.Asset != null)
            {
                // Merges nameplate data built from the asset's stored properties into the
                // nameplate passed in.
                _parameters.Nameplate.MergeWith(new NameplateData(_parameters.Asset.AssetProperties));
            }

            // The action decides which item set the page shows; of the three branches, only
            // regreasing skips the suggested values.
            switch (_parameters.Action)
            {
                case EditNameplateParameters.NameplateAction.NewAsset:
                case EditNameplateParameters.NameplateAction.EditMandatoryValues:
                    var mandatoryModels =
                        await _nameplateBuilder.BuildMandatoryParametersAsync(_parameters.Nameplate,
                            _parameters.FirmwareVersion);
                    NameplateList = new ObservableCollection<NameplateModel>(mandatoryModels);
                    UpdateSuggestedValues();
                    break;

                case EditNameplateParameters.NameplateAction.EditOptionalValues:
                    // Passes null as the existing list, unlike OnOptionalParameters, which passes
                    // the current items when it appends optional fields.
                    var optionalModels =
                        await _nameplateBuilder.BuildOptionalParametersAsync(_parameters.Nameplate,
                            _parameters.FirmwareVersion, null);

                    NameplateList = new ObservableCollection<NameplateModel>(optionalModels);
                    UpdateSuggestedValues();
                    break;

                case EditNameplateParameters.NameplateAction.EditRegreasing:
                    var regreasingModels =
                        await _nameplateBuilder.BuildRegreasingParametersAsync(_parameters.Nameplate,
                            _parameters.FirmwareVersion);
                    NameplateList = new ObservableCollection<NameplateModel>(regreasingModels);
                    break;
            }
            LocalizeNameplateParameters();
        }

        public override void OnBackRequested()
        {
            // Back from the summary view only returns to the edit view and stays on the page.
            if (ShowNameplateSummary)
            {
                ShowNameplateEdit = true;
                ShowNameplateSummary = false;
                return;
            }

            // For new assets and mandatory edits, the typed values are copied back into the shared
            // nameplate before leaving, so they are not lost when the caller reopens this page.
            if (_parameters.Action == EditNameplateParameters.NameplateAction.NewAsset || _parameters.Action == EditNameplateParameters.NameplateAction.EditMandatoryValues)
            {
                // save existing nameplate values anyway
                if (NameplateList == null)
                {
                    base.OnBackRequested();
                    return;
                }

                foreach (var item in NameplateList)
                {
                    // Matches by property type; an item with no matching nameplate entry is not
                    // copied.
                    var updatedValue = _parameters.Nameplate.FirstOrDefault((p) => p.AssetPropertyType.Equals(item.PropertyType));
                    if (updatedValue != null)
                    {
                        updatedValue.AssetPropertyValue = item.ItemValue;
                    }
                }
            }
            
            base.OnBackRequested();
        }

        /// <summary>
        /// First save step for new assets and mandatory edits; its result comes back through
        /// OnWriteNameplateSuccess or OnWriteNameplateFail.
        /// </summary>
        private async void WriteNamePlate()
        {
            if (_writeNameplateUseCase.IsSupported(_parameters.SensorTypeKey))
            {
                await Popup.ShowProgressAsync(null);

                // Replaces the shared nameplate with one merged from the edited list, so the
                // sensor write and later server calls see the same values.
                _parameters.Nameplate = _nameplateBuilder.BuildUpdatedNameplateDataForSensor(_parameters.Nameplate, NameplateList);

                // ShowErrorMessages is false because a failure is handled here with a retry
                // dialog. AutoConnectionClose is false; when no synchronization step follows, the
                // use case is stopped explicitly in DisableSynchronizationDuringCommissioning.
                await _writeNameplateUseCase.ExecuteAsync(new WriteNameplateUseCase.Parameter
                {
                    Asset = _parameters.Asset,
                    WithoutAsset = new SensorInformation
                    {
                        DeviceID = _parameters.SensorIdentifier,
                        SensorTypeKey = _parameters.SensorTypeKey,
                        AuthenticationID = _parameters.AuthenticationID
                    },
                    Nameplate = _parameters.Nameplate,
                    FirmwareVersion = _parameters.FirmwareVersion,
                    ShowErrorMessages = false,
                    AutoConnectionClose = false
                }, this);
            }
            else
            {
                // Sensor types without nameplate write support go straight to the next step.
                OnWriteNameplateSuccess();
            }
        }

        public void OnWriteNameplateSuccess()
        {
            DisableSynchronizationDuringCommissioning();
        }

        /// <summary>
        /// Offers the sensor write again; choosing abort returns to the asset list.
        /// </summary>
        public async void OnWriteNameplateFail(string message)
        {
            await Popup.HideProgressAsync();
            ShowRetryDialog(Localization.GetString("Dialog_Title_Retry_Write_Nameplate"), WriteNamePlate);
        }

        /// <summary>
        /// Second save step. Only the NewAsset action qualifies, and then only when the use case
        /// reports support for the sensor type and firmware version.
        /// </summary>
        private async void DisableSynchronizationDuringCommissioning()
        {
            var isSyncFeatureSupported = _parameters.Action == EditNameplateParameters.NameplateAction.NewAsset;

            if (isSyncFeatureSupported)
            {
                isSyncFeatureSupported =
                    await
                        _setSynchronizationUseCase.IsSupportedAsync(_parameters.SensorTypeKey,
                            _parameters.FirmwareVersion);
            }

            if (isSyncFeatureSupported)
            {
                await Popup.ShowProgressAsync(null);

                // On success the use case returns a feature request through
                // OnSetSynchronizationSuccess.
                await _setSynchronizationUseCase.ExecuteAsync(new SetSynchronizationUseCase.Parameter
                {
                    Enable = false,
                    WithoutAsset = new SensorInformation
                    {
                        DeviceID = _parameters.SensorIdentifier,
                        SensorTypeKey = _parameters.SensorTypeKey,
                        AuthenticationID = _parameters.AuthenticationID,
                        FirmwareVersion = _parameters.FirmwareVersion
                    }
                }, this);
            }
            else
            {
                // When no synchronization step runs, the write use case is stopped here and the
                // flow continues with no feature request.
                _writeNameplateUseCase.Stop();
                OnSetSynchronizationSuccess(null);
            }
        }

        public void OnSetSynchronizationSuccess(SensorFeatureRequest synchronizationFeature)
        {
            // A returned feature request is kept in SensorFeatureRequests, which AddAsset later
            // sends as FeatureRequests.
            if (synchronizationFeature != null)
            {
                _parameters.SensorFeatureRequests.Add(synchronizationFeature);
            }

            EndFlow();
        }

        /// <summary>
        /// Retries the synchronization step, not the nameplate write.
        /// </summary>
        public async void OnSetSynchronizationFail(string message)
        {
            await Popup.HideProgressAsync();
            ShowRetryDialog(Localization.GetString("Dialog_Title_Retry_Disable_SpeedSync"),
                DisableSynchronizationDuringCommissioning);
        }

        /// <summary>
        /// The OK or Not Now choice is handled in OnOptionalParameters.
        /// </summary>
        private async void ShowOptionalParametersDialog()
        {
            await Popup.ShowMessageAsync(Localization.GetString("Dialog_Title_Optional_Parameters"),
                Localization.GetString("Dialog_Description_Optional_Parameters"),
                Localization.GetString("Button_Not_Now"), Localization.GetString("Button_OK"),
                OnOptionalParameters, false);
        }

        /// <summary>
        /// OK appends the optional items and stays on the page; any other result saves the
        /// mandatory values only.
        /// </summary>
        private async void OnOptionalParameters(DialogResult dialogResult)
        {
            if (dialogResult == DialogResult.Ok)
            {
                // The old count is the index of the first optional item; for example, with 5
                // mandatory items, SelectedIndex becomes 5.
                var index = NameplateList.Count;
                var optionalModels =
                        await _nameplateBuilder.BuildOptionalParametersAsync(_parameters.Nameplate, _parameters.FirmwareVersion, NameplateList);
                NameplateList.AddAll(optionalModels);
                SelectedIndex = index;
                // Localizes and refreshes suggestions for the whole list again, since the appended
                // items have neither yet.
                LocalizeNameplateParameters();
                UpdateSuggestedValues();
                _isMandatoryPage = false;
            }
            else
            {
                WriteNamePlate();
            }
        }

        /// <summary>
        /// Gives the plant a new GUID and the session's organization ID, or 0 when there is no
        /// session. OnAddPlantSuccess then calls EndFlow again, which now finds a UniqueID and
        /// carries on.
        /// </summary>
        private async void AddSiteAsPlant()
        {
            _parameters.Plant.UniqueID = Guid.NewGuid().ToString();
            _parameters.Plant.OrganizationID = SessionStore?.AuthSession?.OrganizationID ?? 0;

            await _addPlantUseCase.ExecuteAsync(_parameters.Plant, this);
        }

        public void OnAddPlantSuccess(string uniqueId)
        {
            EndFlow();
        }

        /// <summary>
        /// Shows a generic error text rather than the API message, then leaves the page through
        /// OnCloseDialog.
        /// </summary>
        public async void OnAddPlantError(string apiError)
        {
            await Popup.HideProgressAsync();
            string errorText = Localization.GetString("Error_Common");
            await
                Popup.ShowMessageAsync(Localization.GetString("Text_Error"), errorText, null,
                    Localization.GetString("Button_OK"), (dialogResult) => OnCloseDialog(dialogResult));
        }

        /// <summary>
        /// Final step for a new asset. It combines the parameters, the organization ID (0 without a
        /// session), the asset type name from the local repository and the server nameplate data in
        /// mandatory mode. Collected pictures and feature requests are sent with the same request.
        /// </summary>
        private async void AddAsset()
        {
            AssetExtendedResponse assetResponse = AssetUtils.BuildNewAsset(_parameters, 
                SessionStore.AuthSession?.OrganizationID ?? 0,
                await _packageDropRepo.GetAssetTypeName(_parameters.SensorTypeKey.AssetType),
                _nameplateBuilder.BuildUpdatedNameplateDataForServer(NameplateList, _parameters.Nameplate, true));

            await _addAssetUseCase.ExecuteAsync(new AddAssetParameters
            {
                AddAssetRequest = assetResponse,
                PictureRequests = _parameters.AddPictureRequests,
                FeatureRequests = _parameters.SensorFeatureRequests
            }, this);
        }

        public async void OnAddAssetSuccess(AssetExtendedResponse response)
        {
            await Popup.HideProgressAsync();

            // Offers the asset transfer only when online and the session's organization is not
            // private; otherwise a success message hides by itself and the page returns to the
            // asset list.
            if (Connectivity.IsNetworkAvailable() && !SessionStore.AuthSession.IsPrivateOrganization)
            {
                await Popup.ShowAddAssetSuccessPopupAsync(dialogResult =>
                {
                    // Yes opens the transfer page for the new asset; any other result returns to
                    // the asset list.
                    if (dialogResult == DialogResult.Yes)
                    {
                        var transferAssetParameters = new TransferAssetParameters
                        {
                            Asset = response,
                            IsNewAsset = true
                        };

                        Navigation.GoPageAsync<ITransferAssetPage>(transferAssetParameters);
                    }
                    else
                    {
                        OnCloseDialog(dialogResult);
                    }
                });
            }
            else
            {
                await Popup.ShowMessageAndAutoHideAsync(null,
                    Localization.GetString("Text_AddAssetSuccess"), dialogResult => OnCloseDialog(dialogResult));
            }
        }

        /// <summary>
        /// The error message comes from the use case and is shown as is; closing the dialog leaves
        /// the page.
        /// </summary>
        public async void OnAddAssetError(ApiError error, string errorMessage)
        {
            await Popup.HideProgressAsync();

            await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), errorMessage, null,
                Localization.GetString("Button_OK"), (dialogResult) => OnCloseDialog(dialogResult));
        }

        /// <summary>
        /// Final step for every edit action; optional and regreasing edits reach it without writing
        /// to the sensor.
        /// </summary>
        private async void EditAsset()
        {
            await Popup.ShowProgressAsync(null);

            // Builds the server nameplate data in mandatory mode only for the actions that show
            // mandatory items.
            bool mandatory = _parameters.Action == EditNameplateParameters.NameplateAction.NewAsset ||
                             _parameters.Action == EditNameplateParameters.NameplateAction.EditMandatoryValues;
            NameplateData nameplateData = _nameplateBuilder.BuildUpdatedNameplateDataForServer(NameplateList, _parameters.Nameplate, mandatory);

            // Copies plant ID, plant unique ID and location from the plant parameters, and the
            // firmware version, into the request, stamped with the current UTC time.
            var editRequest = new EditAssetRequest(_parameters.Asset, nameplateData)
            {
                UpdatedOn = DateTime.UtcNow,
                PlantUniqueID = _parameters.Plant.UniqueID,
                PlantID = _parameters.Plant.PlantID,
                LocationLatitude = _parameters.Plant.LocationLatitude,
                LocationLongitude = _parameters.Plant.LocationLongitude,
                FirmWareVersion = _parameters.FirmwareVersion
            };

            // Name, serial number and description are overwritten only when an asset name was
            // passed in; otherwise the request keeps what its constructor set from the asset.
            if (!string.IsNullOrEmpty(_parameters.AssetName))
            {
                editRequest.AssetName = _parameters.AssetName;
                editRequest.SerialNumber = _parameters.SerialNumber;
                editRequest.Description = _parameters.Description;
            }
            
            await _editAssetUseCase.ExecuteAsync(new EditAssetUseCase.Parameters
            {
                Asset = _parameters.Asset,
                EditRequest = editRequest
            }, this);
        }

        /// <summary>
        /// IsAssetUpdatedResult is set in the dismiss callback, just before returning to the
        /// dashboard.
        /// </summary>
        public async void OnEditAssetSuccess(AssetExtendedResponse response)
        {
            await Popup.HideProgressAsync();
            await Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("Text_EditAssetSuccess"),
                dialogResult =>
                {
                    _parameters.IsAssetUpdatedResult = true;
                    OnCloseDialog(dialogResult);
                });
        }

        public async void OnEditAssetError(ApiError error)
        {
            await Popup.HideProgressAsync();
            await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), error.Message, null,
                Localization.GetString("Button_OK"), (dialogResult) => OnCloseDialog(dialogResult));
        }

        /// <summary>
        /// The summary and edit views are always toggled together as a pair, one visible at a time.
        /// </summary>
        private void CmdShowNameplateSummary()
        {
            ShowNameplateSummary = true;
            ShowNameplateEdit = false;
        }

        private void CmdSelectSummaryItem(NameplateModel selectedItem)
        {
            ShowNameplateSummary = false;
            ShowNameplateEdit = true;
            // Jumps the edit view to the chosen item; IndexOf gives -1 for an item not in the
            // list.
            SelectedIndex = NameplateList.IndexOf(selectedItem);
        }

        private void CmdDone()
        {
            ValidateAllNameplates();
        }

        private void CmdAddNameplatePicture()
        {
            // The picture parameters share AddPictureRequests, which AddAsset sends later. For a
            // new asset, SavePictures is false, so pictures are collected there until the asset is
            // created.
            if (_pictureParameters == null)
            {
                _pictureParameters = new AssetPictureParameters
                {
                    Asset = _parameters.Asset,
                    AssetImageSet = AssetImageSet,
                    RequestedPictureTypes = RequestedPictureTypes.Nameplate,
                    SavePictures = _parameters.Action != EditNameplateParameters.NameplateAction.NewAsset,
                    UnsavedPicturesResult = _parameters.AddPictureRequests
                };
            }
            Navigation.GoPageAsync<IPictureListPage>(_pictureParameters);
        }

        /// <summary>
        /// Recomputes suggestions for every item, because they depend on other items' current
        /// values.
        /// </summary>
        private void CmdOnPageChanged()
        {
            UpdateSuggestedValues();
        }

        /// <summary>
        /// Skips validation while a popup is open, so a pending error does not open a second popup.
        /// </summary>
        private void CmdValidateNameplateValue(string propertyType)
        {
            if (_isPopupShown)
            {
                return;
            }
            ValidateNameplateProperty(propertyType);
        }

        private void CmdConvertSuggestedValues(string propertyType)
        {
            // An unknown property type gives null, which UpdateSuggestedValue ignores.
            var nameplate = NameplateList.FirstOrDefault(x => x.PropertyType.Equals(propertyType));
            UpdateSuggestedValue(nameplate);
        }

        private void CmdOpenBearingDesignation(string propertyType)
        {
            // First throws InvalidOperationException when no item has this property type.
            var nameplate =
                NameplateList.First(p => p.PropertyType == propertyType);

            var parameters = new BearingDesignationParameters
            {
                NameplateTitle = NameplateTitle,
                BearingNameplateItem = nameplate
            };

            Navigation.GoPageAsync<IBearingDesignationPage>(parameters);
        }
        private void UpdateSuggestedValues()
        {
            if (NameplateList != null)
            {
                foreach (var nameplate in NameplateList)
                {
                    UpdateSuggestedValue(nameplate);
                }
            }
        }

        /// <summary>
        /// Builds an item's suggestion list from its asset type property definition. It keeps the
        /// values that pass the related-property check, converts units when the item has a unit
        /// group, and formats each value to the property's precision.
        /// </summary>
        private void UpdateSuggestedValue(NameplateModel nameplate)
        {
            if (nameplate == null)
            {
                return;
            }
            var assetType =
                _nameplateBuilder.AssetTypeProperties.FirstOrDefault(
                    x => x.AssetPropertyType.Equals(nameplate.PropertyType));

            var format = AssetUtils.CreateFormatForPrecision(assetType.AssetPropertyPrecision);
            var suggestedValues = new List<string>();
            foreach (var suggestedValue in assetType.SuggestedValues)
            {
                if (!CheckSuggestedValueValidity(suggestedValue))
                {
                    continue;
                }
                var value = suggestedValue.Value?.ToString();
                // A missing unit group makes the comparison false, so the value keeps its unit.
                // With a group, the unit standard of the item's selected type and Imperial are
                // passed to the converter.
                if (_measurementUnitUtils != null && nameplate.UnitGroup?.MeasurementUnitGroupID > 0)
                {
                    var suggestedEnum = _measurementUnitUtils.GetUnitStandard(nameplate.UnitGroup.MeasurementUnitGroupID, nameplate.SelectedType);
                    value = _measurementUnitUtils.GetConvertedValue(value, nameplate.UnitGroup.MeasurementUnitGroupID, suggestedEnum, MeasurementUnitStandard.Imperial);
                }
                var formattedValue = GetFormattedSuggestedValue(value, format);
                suggestedValues.Add(formattedValue);
            }

            nameplate.SuggestedValues = suggestedValues;
        }

        /// <summary>
        /// Verifies the suggested values validity if there are available related properties
        /// </summary>
        /// <param name="suggestedValue">The suggested value.</param>
        /// <returns></returns>
        private bool CheckSuggestedValueValidity(AssetPropertySuggestedValue suggestedValue)
        {
            // A suggestion with no related properties is valid for any values.
            if (suggestedValue?.RelatedProperties?.Any() != true)
            {
                return true;
            }

            bool hasMatch = false;

            // Related properties are grouped by type, and each group needs one value equal to that
            // property's current item value. For example, with Poles "2" or "4" and Frequency
            // "50", Poles must be 2 or 4 and Frequency must be 50.
            foreach (var relatedPropertyGroup in suggestedValue.RelatedProperties.GroupBy(p => p.AssetPropertyType))
            {
                hasMatch = false;
                //get the current value of the related property (if any)
                string currentValue = NameplateList.FirstOrDefault(x => x.PropertyType.Equals(relatedPropertyGroup.Key))?.ItemValue;

                foreach (var relatedProperty in relatedPropertyGroup)
                {
                    // A missing or empty current value matches nothing, so the suggestion is
                    // dropped.
                    if (!string.IsNullOrEmpty(currentValue))
                    {
                        //if any of the related property value matches with the current value
                        if (currentValue.Equals(relatedProperty.AssetPropertyValue?.ToString()))
                        {
                            hasMatch = true;
                            break;
                        }
                    }
                }

                //break the loop if there is no matching property values between both sets.
                if (!hasMatch)
                {
                    break;
                }
            }
            // The loop stops at the first group without a match, so this is true only when every
            // group matched.
            return hasMatch;
        }

        /// <summary>
        /// Numeric text is reformatted with the precision format and local number formatting; any
        /// other text is returned unchanged.
        /// </summary>
        private string GetFormattedSuggestedValue(string value, string format)
        {
            double doubleValue;
            if (ParseUtils.TryParseDouble(value, out doubleValue))
            {
                return LocalizeUtils.ToString(doubleValue, format);
            }

            return value;
        }

        /// <summary>
        /// The validator reports its error through the callback; on success the action chooses the
        /// next step.
        /// </summary>
        private async void ValidateAllNameplates()
        {
            var errorMessage = "";
            if (
                await
                    _nameplateValidator.ValidateAllAsync(NameplateList, _parameters.FirmwareVersion,
                        error => errorMessage = error))
            {
                switch (_parameters.Action)
                {
                    case EditNameplateParameters.NameplateAction.NewAsset:
                        // The optional-fields dialog appears only on the first Done for a new
                        // asset, and only when the builder has optional fields.
                        if (_isMandatoryPage && _nameplateBuilder.HasOptionalFields())
                        {
                            ShowOptionalParametersDialog();
                        }
                        else
                        {
                            WriteNamePlate();
                        }
                        break;
                    case EditNameplateParameters.NameplateAction.EditMandatoryValues:
                        WriteNamePlate();
                        break;
                    // Optional and regreasing edits skip the sensor write and synchronization and
                    // go straight to the server steps.
                    default:
                        EndFlow();
                        break;
                }
            }
            else
            {
                await Popup.ShowMessageAsync(errorMessage, true, false);
            }
        }

        /// <summary>
        /// Checks one item after input. A valid value lets the validator work out dependent values
        /// through OnRelevantNameplateValueHandler. An invalid value with a message shows it and
        /// resets the item from the stored nameplate entry, which may be null.
        /// </summary>
        private async void ValidateNameplateProperty(string propertyType)
        {
            var nameplate = NameplateList.FirstOrDefault(x => x.PropertyType.Equals(propertyType));

            if (nameplate != null)
            {
                string errorMessage = null;
                if (
                    await
                        _nameplateValidator.ValidateValueAsync(nameplate, error => errorMessage = error))
                {
                    await _nameplateValidator.CalculateRelevantValuesAsync(nameplate, NameplateList,  _parameters.FirmwareVersion, OnRelevantNameplateValueHandler);
                }
                else if (!String.IsNullOrEmpty(errorMessage))
                {
                    // Set before the popup and cleared by its dismiss callback.
                    _isPopupShown = true;
                    await Popup.ShowMessageAsync(null, errorMessage, null, null, r => _isPopupShown = false);
                    var assetNameplate = _parameters.Nameplate?.FirstOrDefault(p => p.AssetPropertyType == nameplate.PropertyType);
                    _nameplateBuilder.ResetNameplateItemValue(nameplate, assetNameplate);
                }
            }
        }

        /// <summary>
        /// Dependent values are written into the shared nameplate data, not into the list items; a
        /// property type with no entry there is ignored.
        /// </summary>
        private void OnRelevantNameplateValueHandler(string propertyType, string propertyValue)
        {
            var nameplate = _parameters.Nameplate.FirstOrDefault(
                p => p.AssetPropertyType == propertyType);

            if (nameplate != null)
            {
                switch (propertyType)
                {
                    case "ShaftRotationType":
                        HandleMotorTypeChange(nameplate, propertyValue);
                        break;
                    default:
                        nameplate.AssetPropertyValue = propertyValue;
                        break;
                }
            }
        }

        /// <summary>
        /// Induction is stored directly. Any other value prompts the user unless the stored value
        /// is already Synchronous, and then nothing changes.
        /// </summary>
        private void HandleMotorTypeChange(AssetPropertyResponse motorTypeNameplate, string propertyValue)
        {
            if (propertyValue == "Induction")
            {
                motorTypeNameplate.AssetPropertyValue = "Induction";
                return;
            }

            if (motorTypeNameplate.AssetPropertyValue != "Synchronous")
            {
                ShowSynchronousMotorPopup(motorTypeNameplate);
            }
        }

        private async void ShowSynchronousMotorPopup(AssetPropertyResponse motorTypeNameplate)
        {
            _isPopupShown = true;
            
            // OK keeps Synchronous. Any other result stores Induction and shows a warning.
            await Popup.ShowMessageAsync(
                Localization.GetString("Title_SynchronousMotorSettings"),
                Localization.GetString("Text_SynchronousMotorSettings"),
                Localization.GetString("Text_Induction"), //negative
                Localization.GetString("Text_Synchronous"), //positive
                async result =>
                {
                    _isPopupShown = false;
                    if (result == DialogResult.Ok)
                    {
                        motorTypeNameplate.AssetPropertyValue = "Synchronous";
                    }
                    else
                    {
                        motorTypeNameplate.AssetPropertyValue = "Induction";
                        await Popup.ShowMessageAsync(Localization.GetString("Text_Warning"), Localization.GetString("Text_SynchronousMotorWarning"), null, Localization.GetString("Button_OK"));
                    }
                });
        }

        /// <summary>
        /// A plant without a UniqueID is added first; its success callback calls EndFlow again,
        /// which then adds or edits the asset according to the action.
        /// </summary>
        private void EndFlow()
        {
            if (_parameters.Plant.UniqueID == null)
            {
                AddSiteAsPlant();
                return;
            }

            switch (_parameters.Action)
            {
                case EditNameplateParameters.NameplateAction.NewAsset:
                    AddAsset();
                    break;
                case EditNameplateParameters.NameplateAction.EditMandatoryValues:
                case EditNameplateParameters.NameplateAction.EditOptionalValues:
                case EditNameplateParameters.NameplateAction.EditRegreasing:
                    EditAsset();
                    break;
            }
        }

        /// <summary>
        /// Checks before resolving, so an unsupported sensor type fails with a message naming both
        /// interfaces instead of a resolve error.
        /// </summary>
        private void BuildSensorDependencies()
        {
            if (!IsSupported(_parameters.SensorTypeKey))
            {
                throw new NotSupportedException(string.Format("{0} and {1} should be implemented for {2}",
                    nameof (INameplateModelBuilder), nameof (INameplateValidator), _parameters.SensorTypeKey));
            }

            _nameplateBuilder = DependencyManager.ResolveKeyed<INameplateModelBuilder>(_parameters.SensorTypeKey);
            _nameplateValidator = DependencyManager.ResolveKeyed<INameplateValidator>(_parameters.SensorTypeKey);
        }

        /// <summary>
        /// Returns to the asset list for a new asset, or to the asset dashboard for the edit
        /// actions.
        /// </summary>
        private async void OnCloseDialog(DialogResult dialogResult)
        {
            switch (_parameters.Action)
            {
                case EditNameplateParameters.NameplateAction.NewAsset:
                    await Navigation.ReturnPageAsync<IAssetListPage>();
                    break;
                case EditNameplateParameters.NameplateAction.EditMandatoryValues:
                case EditNameplateParameters.NameplateAction.EditOptionalValues:
                case EditNameplateParameters.NameplateAction.EditRegreasing:
                    await Navigation.ReturnPageAsync<IAssetDashboardPage>();
                    break;
            }
        }

        /// <summary>
        /// Runs only while no image set exists. It uses the asset itself, then the image set passed
        /// in, then an empty set, and loads the nameplate image from the server only for an asset
        /// with a UniqueID.
        /// </summary>
        private async void LoadImage()
        {
            if (AssetImageSet == null)
            {
                AssetImageSet = _parameters.Asset ?? _parameters.AssetImageSet ?? new AssetImageSet();

                if (AssetImageSet.NameplateImageSource == null)
                {
                    if (_parameters.Asset?.UniqueID != null)
                    {
                        AssetImageSet.NameplateImageSource = await PictureUtils.GetNameplateImageAsync(ApiInvoker, _parameters.Asset);
                    }
                }
            }
        }

        private void LocalizeNameplateParameters()
        {
            foreach (var nameplateModel in NameplateList)
            {
                // Keeps the builder's title when no localized string exists. The item message uses
                // the key NameplateMessage_ followed by the property type.
                nameplateModel.TypeTitle = Localization.GetString(nameplateModel.PropertyType) ?? nameplateModel.TypeTitle;
                nameplateModel.ItemMessage = Localization.GetString($"NameplateMessage_{nameplateModel.PropertyType}");
            }
        }

        /// <summary>
        /// OK runs the failed step again. Any other result returns to the asset list, whatever the
        /// action.
        /// </summary>
        private async void ShowRetryDialog(string title, Action retryAction)
        {
            await Popup.ShowMessageAsync(title, Localization.GetString("Dialog_Description_Retry_Write_Nameplate"),
                Localization.GetString("Button_Abort"), Localization.GetString("Button_Retry"),
                async dialogResult =>
                {
                    if (dialogResult == DialogResult.Ok)
                    {
                        retryAction();
                    }
                    else
                    {
                        await Navigation.ReturnPageAsync<IAssetListPage>();
                    }
                });
        }

        /// <summary>
        /// Static, so a caller can check a sensor type before opening this page; both the builder
        /// and the validator must be registered for it.
        /// </summary>
        public static bool IsSupported(SensorTypeKey sensorTypeKey)
        {
            return DependencyManager.IsSupported<INameplateModelBuilder>(sensorTypeKey) &&
                   DependencyManager.IsSupported<INameplateValidator>(sensorTypeKey);
        }

        /// <summary>
        /// Property values are kept in the base class store under the property name, through Get
        /// and Set.
        /// </summary>
        public ObservableCollection<NameplateModel> NameplateList
        {
            get { return Get<ObservableCollection<NameplateModel>>(nameof(NameplateList)); }
            set { Set(value, nameof(NameplateList)); }
        }

        public bool ShowNameplateSummary
        {
            get { return Get<bool>(nameof(ShowNameplateSummary)); }
            set { Set(value, nameof(ShowNameplateSummary)); }
        }

        public bool ShowNameplateEdit
        {
            get { return Get<bool>(nameof(ShowNameplateEdit)); }
            set { Set(value, nameof(ShowNameplateEdit)); }
        }

        public int SelectedIndex
        {
            get { return Get<int>(nameof(SelectedIndex)); }
            set { Set(value, nameof(SelectedIndex)); }
        }

        public IAssetImageSet AssetImageSet
        {
            get { return Get<IAssetImageSet>(nameof(AssetImageSet)); }
            set { Set(value, nameof(AssetImageSet)); }
        }

        public bool EditImageAllowed
        {
            get { return Get<bool>(nameof(EditImageAllowed)); }
            set { Set(value, nameof(EditImageAllowed)); }
        }

        public string NameplateTitle
        {
            get { return Get<string>(nameof(NameplateTitle)); }
            set { Set(value, nameof(NameplateTitle)); }
        }

        public string NameplateSummary
        {
            get { return Get<string>(nameof(NameplateSummary)); }
            set { Set(value, nameof(NameplateSummary)); }
        }
    }
}
