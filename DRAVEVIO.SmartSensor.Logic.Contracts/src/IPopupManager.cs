/*
 * Contract for showing and hiding popups, specialised dialogs and a progress indicator. Most
 * methods take an optional callback of one of the closed-handler delegate types, which defaults to
 * null, while the power-saving and change-password dialogs also take validator delegates. Methods
 * returning IPopup, ISyncPopup or IRawDataPopup hand back a popup object the caller can drive or
 * later pass to HidePopupAsync; the rest return a plain Task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using Model = DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using ContractsModel = DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using Response = DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using SensorFeatureModel = DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public interface IPopupManager
    {
        /// <summary>
        /// Full message dialog with a title, body, optional button captions and a closed callback;
        /// each default here is null.
        /// </summary>
        Task<IPopup> ShowMessageAsync(string title, string message, string cancelText = default(string),
            string confirmText = default(string), DialogClosedEventHandler closedCallback = default(DialogClosedEventHandler),
            bool isRequired = false);

        /// <summary>
        /// Short overload taking only a message; closePopups defaults to true, and there is no
        /// closed-callback parameter.
        /// </summary>
        Task<IPopup> ShowMessageAsync(string message, bool closePopups = true, bool isRequired = false);

        /// <summary>
        /// autoHideTime is a nullable TimeSpan defaulting to null, so callers may leave the delay
        /// unspecified.
        /// </summary>
        Task<IPopup> ShowMessageAndAutoHideAsync(string title, string message,
            DialogClosedEventHandler closedCallback = default(DialogClosedEventHandler), TimeSpan? autoHideTime = null);

        Task ShowDeleteAssetPopupAsync(string assetName, bool isResetVisible, IEnumerable<ContractsModel.IMenuItemModel> reasons,
            DeleteAssetClosedEventHandler closedCallback = default(DeleteAssetClosedEventHandler));

        /// <summary>
        /// Returns the ISyncPopup so the caller can call FinishSyncProcess or DisableAutoHide while
        /// syncing runs.
        /// </summary>
        Task<ISyncPopup> ShowSyncPopupAsync(IEnumerable<ContractsModel.ISyncPopupItemModel> syncPopupItems);

        Task<IPopup> ShowPowerSavingConfigPopupAsync(SensorFeatureModel.PowerSavingConfig info, PowerSavingValidator validator,
            PowerSavingClosedEventHandler closedCallback = default(PowerSavingClosedEventHandler));

        Task<IPopup> ShowPowerSavingWeekDetailsAsync(SensorFeatureModel.PowerSavingWeekConfig weeklySchedule,
            bool isSuccessfulOperationPopup = false, EventHandler editPowerSavingCallback = default(EventHandler));

        /// <summary>
        /// acceptUserAgreementCallback has no default value, so every caller must supply one.
        /// </summary>
        Task ShowUserAgreementAsync(string htmlText, DialogClosedEventHandler acceptUserAgreementCallback);

        Task ShowAddLabelPopupAsync(AddLabelClosedEventHandler closedCallBack = default(AddLabelClosedEventHandler));

        /// <summary>
        /// The returned IRawDataPopup lets the caller push a progress percentage and status text
        /// into the open popup.
        /// </summary>
        Task<IRawDataPopup> ShowRetrieveRawDataPopupAsync(DialogClosedEventHandler closedCallback = default(DialogClosedEventHandler));

        Task ShowChinaLawPopupAsync(DialogClosedEventHandler closedCallback = default(DialogClosedEventHandler));

        Task ShowLanguageSelectorPopupAsync(List<ContractsModel.IMenuItemModel> languages, PreferedLanguaeClosedEventHandler closedCallback = default(PreferedLanguaeClosedEventHandler));

        Task ShowSpeedRotationDirectionPopupAsync(RotationDirectionEventHandler closedCallback = default(RotationDirectionEventHandler));

        Task ShowAddEventPopupAsync(IEnumerable<EventLogSubTypeResponse> subtypes, AddEventLogClosedEventHandler closedCallback = default(AddEventLogClosedEventHandler));

        Task ShowSensorConfigPopupAsync(SensorConfigData sensorConfig,
            DialogClosedEventHandler closedCallback = default(DialogClosedEventHandler));

        Task ShowSensorCalibratedDataPopupAsync(SensorCalibratedData calibratedData,
            DialogClosedEventHandler closedCallback = default(DialogClosedEventHandler));

        Task ShowMountedSensorPopupAsync(DialogClosedEventHandler closedCallback = default(DialogClosedEventHandler));
        Task ShowAddAssetSuccessPopupAsync(DialogClosedEventHandler closedCallback = default(DialogClosedEventHandler));
        Task ShowChangePasswordPopupAsync(ChangePasswordValidator validator, string defaultPasskey, ChangePasswordClosedEventHandler closedCallBack = default(ChangePasswordClosedEventHandler));
        Task ShowEnterPasswordPopupAsync(EnterPasswordClosedEventHandler closedCallBack = default(EnterPasswordClosedEventHandler));
        /// <summary>
        /// assetSelectedCallback is required and receives only the chosen asset's integer ID.
        /// </summary>
        Task ShowPlantMapPopupAsync(PlantWithHealthResponse plant, IEnumerable<AssetResponse> plantAssets, PlantMapPopupAssetSelectedEventHandler assetSelectedCallback);
        /// <summary>
        /// The callback's useOldSubscription flag reports which of the two subscriptions was
        /// chosen.
        /// </summary>
        Task ShowChooseSubscriptionAsync(SensorSubscriptionDetailsResponse originalSubscription, SensorSubscriptionDetailsResponse newSubcription, ChooseSubscriptionClosedEventHandler closedCallback = default(ChooseSubscriptionClosedEventHandler));
        Task ShowSelectConfigProfilePopupAsync(IEnumerable<ConfigurationProfile> configProfiles, SelectAssetTypeEventHandler closedCallback = default(SelectAssetTypeEventHandler));

        /// <summary>
        /// The progress indicator has no IPopup handle; IsProgressShown reports its current state.
        /// </summary>
        Task ShowProgressAsync(string description = null);

        Task HideProgressAsync();

        bool IsProgressShown();
        
        Task HidePopupAsync(Contracts.Views.IPopup popup);

    }
}
