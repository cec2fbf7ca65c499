/*
 * Fills a caller-supplied menu collection with dashboard actions for one asset and keeps their
 * visibility and enabled state in step with that asset. BuildMenuAsync resolves a
 * sensor-type-specific builder and sets each item's state from the session, sensor features and
 * subscription before appending the items. It then subscribes to the asset's PropertyChanged and
 * registers with LoadMeasurementsUseCase. Dispose undoes both, so it must follow BuildMenuAsync.
 * While a measurement load runs, the menu is disabled; the callbacks and the IsCommunicating
 * change re-enable it.
 */
namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using Configurations;
    using Contracts;
    using Contracts.Model;
    using Contracts.Utils;
    using DataModels.Enums;
    using DataModels.MvvmHelpers;
    using static Domain.Sensors.Contracts.Jobs.LoadMeasurements;
    using Domain.Sensors.Contracts.Utils;
    using Domain.UseCases;
    using DataModels.Responses;
    using Model;
    using LocalDb.Repositories;

    public class DashboardMenuManager : LoadMeasurementsUseCase.ICallback, IDisposable
    {
        private readonly ISessionStore _sessionStore;
        private readonly AssetExtendedResponse _asset;
        /// <summary>
        /// Caller-owned collection that BuildMenuAsync appends to; every later visibility change
        /// mutates the items in it.
        /// </summary>
        private readonly ICollection<MenuItemModel> _menuItemsSource;

        public DashboardMenuManager(AssetExtendedResponse asset, ICollection<MenuItemModel> menuItemsSource, ISessionStore sessionStore)
        {
            this._asset = asset;
            this._menuItemsSource = menuItemsSource;
            _sessionStore = sessionStore;
        }

        /// <summary>
        /// Visibility is applied before AddAll, so items are already configured when they enter the
        /// shared collection. Each call appends the items again and adds another handler and
        /// listener, while Dispose removes one of each.
        /// </summary>
        public async Task BuildMenuAsync()
        {
            var builder = DependencyManager.ResolveKeyed<IMenuBuilder>(this._asset.SensorTypeKey);
            var menuItems = builder.BuildDashboardMenuItems();
            await this.SetMenuItemsVisibilityAsync(menuItems);
            this._menuItemsSource.AddAll(menuItems);

            this._asset.PropertyChanged += this.OnAssetPropertyChanged;
            LoadMeasurementsUseCase.AddListener(this);
        }

        public async Task UpdateMenuAsync()
        {
            await this.SetMenuItemsVisibilityAsync(this._menuItemsSource);
        }

        /// <summary>
        /// Hides rather than removes. A top-level match ends the whole scan. A sub-item match only
        /// leaves that item's sub-item loop, so matching sub-items under later top-level items are
        /// hidden too.
        /// </summary>
        public void RemoveMenuItem(MenuDashboardAction itemId)
        {
            foreach (var menuItem in this._menuItemsSource)
            {
                if (menuItem.Id == (int)itemId)
                {
                    menuItem.IsVisible = false;
                    break;
                }

                foreach (IMenuItemModel subItem in menuItem.SubItems)
                {
                    if (subItem.Id == (int)itemId)
                    {
                        subItem.IsVisible = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Hidden items count as absent, so this returns false after RemoveMenuItem or
        /// SetVisibility(..., false) for that id.
        /// </summary>
        public bool HasMenuItem(MenuDashboardAction itemId)
        {
            return this._menuItemsSource.Any(p => (p.Id == (int)itemId && p.IsVisible)
                                                 || p.SubItems.Any(q => q.Id == (int)itemId && q.IsVisible));
        }

        #region IDisposable

        public void Dispose()
        {
            this._asset.PropertyChanged -= this.OnAssetPropertyChanged;
            LoadMeasurementsUseCase.RemoveListener(this);
        }

        #endregion

        #region Callback

        public void OnCommandProgress(string newStatus)
        {
        }

        /// <summary>
        /// Enables the whole menu without checking which device's load finished, because the
        /// listener is registered on LoadMeasurementsUseCase itself rather than per device.
        /// </summary>
        public void OnMeasurementsSuccess(Result result)
        {
            this.EnableMenu(this._menuItemsSource);
        }

        public void OnMeasurementsFail(string message)
        {
            this.EnableMenu(this._menuItemsSource);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Matches property names as strings; any other property change is ignored.
        /// </summary>
        private void OnAssetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsCommunicating":
                    if (this._asset.IsCommunicating)
                    {
                        this.DisableMenu(this._menuItemsSource, cancellable: true);
                    }
                    else
                    {
                        this.EnableMenu(this._menuItemsSource);
                    }

                    break;
                case "IsFavorite":
                    this.SetFavoritesVisibility(this._menuItemsSource);
                    break;
                case "AssetResponsibleID":
                    this.SetTakeResponsibilityVisibility(this._menuItemsSource);
                    break;
            }
        }

        /// <summary>
        /// Without an auth session nothing changes and items keep the builder's defaults. Each
        /// feature check awaits in turn, and SetVisibility sets IsVisible and IsEnabled together.
        /// </summary>
        private async Task SetMenuItemsVisibilityAsync(IEnumerable<MenuItemModel> menuItems)
        {
            if (_sessionStore.AuthSession != null)
            {
                var hasFirmwareUpdate = this._asset.FirmwareUpdate?.UpdateAvailable ?? false;
                SetVisibility(MenuDashboardAction.UpdateFirmware, hasFirmwareUpdate, menuItems);
                var hasRawDataCollection = await SensorFeatureUtils.IsRawDataCollectionEnabled(this._asset);
                SetVisibility(MenuDashboardAction.RetrieveRawData, hasRawDataCollection, menuItems);
                var hasPowerSavingFeature = await SensorFeatureUtils.HasFeatureAsync(this._asset.SensorType, this._asset.FirmwareVersion, "PowerSavingConfiguration");
                SetVisibility(MenuDashboardAction.ActivatePowerSaving, hasPowerSavingFeature, menuItems);
                var hasMeasurementIntervalFeature = await SensorFeatureUtils.HasFeatureAsync(this._asset.SensorType, this._asset.FirmwareVersion, "SensorMeasurementInterval");
                SetVisibility(MenuDashboardAction.SetMeasurementInterval, hasMeasurementIntervalFeature, menuItems);
                var hasMeasuredCurrentFeature = await SensorFeatureUtils.HasFeatureAsync(this._asset.SensorType, this._asset.FirmwareVersion, "MeasuredCurrent");
                SetVisibility(MenuDashboardAction.SetMeasuredCurrent, hasMeasuredCurrentFeature, menuItems);

                this.SetFavoritesVisibility(menuItems);
                this.SetVisibility(MenuDashboardAction.Transfer, !_sessionStore.AuthSession.IsPrivateOrganization, menuItems);
                this.SetTakeResponsibilityVisibility(menuItems);

                var subscription = this._asset.Sensor?.Subscription;
                // Shown only when subscriptions are available and the level has no id or is basic,
                // trial or expiring. Example: available, level id set, not basic or trial, but
                // expiring, so the item is shown.
                var showSubscriptionMenu = subscription?.HasAvailableSubscriptions == true &&
                        (subscription == null || subscription.SubscriptionLevel?.Id == null
                        || subscription.IsBasicSubscription || subscription.IsTrialSubscription || subscription.IsExpiring);
                this.SetVisibility(MenuDashboardAction.ActivateSubscription, showSubscriptionMenu, menuItems);

                //Only for CoMo
                if (this._asset.SensorType == SensorType.CoMoSensor)
                {
                    var hasValueChangePasswordFeature = await SensorFeatureUtils.HasFeatureAsync(this._asset.SensorType, this._asset.FirmwareVersion, "EnableAuthentication");
                    SetVisibility(MenuDashboardAction.ChangePassword, hasValueChangePasswordFeature, menuItems);
                }

                var packageRepository = new PackageDropRepository();
                // The && short-circuits, so the app-configuration lookup runs only for managed
                // users.
                var canReadFromSNS = _sessionStore.AuthSession.IsManagedUser && await packageRepository.IsAppConfigurationEnabled(AppConfigKey.EnableQuerySparePartInformation);
                SetVisibility(MenuDashboardAction.SpareParts, canReadFromSNS, menuItems);

                var calibrateSpeedDirection = await SensorFeatureUtils.HasFeatureAsync(this._asset.SensorType, this._asset.FirmwareVersion, "SpeedDirectionCalibration");
                SetVisibility(MenuDashboardAction.CalibrateSpeedDirection, calibrateSpeedDirection, menuItems);

                var isMasterMotorMAC = await SensorFeatureUtils.HasFeatureAsync(this._asset.SensorType, this._asset.FirmwareVersion, "MasterMotorMAC");
                SetVisibility(MenuDashboardAction.SetMasterSlaveSync, isMasterMotorMAC, menuItems);
                
                // This runs last so that, while a load is in progress, it overrides the enabled
                // flags set above. A load for this device also shows Disconnect. Otherwise, when
                // IsExecuting(null) is true, the menu is disabled with no Disconnect.
                if (LoadMeasurementsUseCase.IsExecuting(this._asset.DeviceID))
                {
                    this.DisableMenu(menuItems, cancellable: true);
                }
                else if (LoadMeasurementsUseCase.IsExecuting(null))
                {
                    this.DisableMenu(menuItems, cancellable: false);
                }
            }
        }

        /// <summary>
        /// Exactly one of AddFavorite and RemoveFavorite ends up visible.
        /// </summary>
        private void SetFavoritesVisibility(IEnumerable<MenuItemModel> menuItems)
        {
            var isFavorite = this._asset.IsFavorite;
            this.SetVisibility(MenuDashboardAction.AddFavorite, !isFavorite, menuItems);
            this.SetVisibility(MenuDashboardAction.RemoveFavorite, isFavorite, menuItems);
        }

        private void SetTakeResponsibilityVisibility(IEnumerable<MenuItemModel> menuItems)
        {
            // The property-change path reaches this method outside the session guard, so without
            // a session the item keeps its current state.
            if (_sessionStore.AuthSession == null)
            {
                return;
            }

            // The item stays visible until the asset's responsible ID equals the session user's
            // ID.
            var isUserResponsible = this._asset.AssetResponsibleID == _sessionStore.AuthSession.UserId;            
            this.SetVisibility(MenuDashboardAction.TakeResponsibility, !isUserResponsible, menuItems);
        }

        /// <summary>
        /// Disconnect is hidden first, so the filter below skips it and does not re-enable it. Only
        /// top-level items are enabled; sub-items and hidden items keep their flags.
        /// </summary>
        private void EnableMenu(IEnumerable<MenuItemModel> menuItems)
        {
            this.SetVisibility(MenuDashboardAction.Disconnect, isEnabled: false, menuItems: menuItems);
            menuItems.Where(p => p.IsVisible).Foreach(p => p.IsEnabled = true);
        }

        /// <summary>
        /// Visible top-level items are disabled first; with cancellable set, Disconnect is then
        /// made visible and enabled again, which leaves it as the way to stop the operation.
        /// </summary>
        private void DisableMenu(IEnumerable<MenuItemModel> menuItems, bool cancellable)
        {
            menuItems.Where(p => p.IsVisible).Foreach(p => p.IsEnabled = false);
            if (cancellable)
            {
                SetVisibility(MenuDashboardAction.Disconnect, true, menuItems);
            }
        }

        /// <summary>
        /// The isEnabled argument drives both flags, so a hidden item is also disabled and a shown
        /// item enabled. An id missing from the menu is ignored.
        /// </summary>
        private void SetVisibility(MenuDashboardAction itemId, bool isEnabled, IEnumerable<MenuItemModel> menuItems)
        {
            var item = GetMenuItem(itemId, menuItems);
            if (item != null)
            {
                item.IsEnabled = isEnabled;
                item.IsVisible = isEnabled;
            }
        }

        private IMenuItemModel GetMenuItem(MenuDashboardAction itemId, IEnumerable<MenuItemModel> menuItems)
        {
            // Searches top-level items before their direct sub-items, one level deep only, and
            // returns the first match by id.
            return menuItems.Concat(menuItems.SelectMany(p => p.SubItems)).FirstOrDefault(p => p.Id == (int)itemId);
        }
        #endregion
    }
}
