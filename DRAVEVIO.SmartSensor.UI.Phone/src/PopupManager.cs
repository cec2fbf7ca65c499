/*
 * Shows and hides popup pages through the Rg.Plugins.Popup navigation stack and registers itself
 * as the Xamarin.Forms dependency that implements IPopupManager. Each public Show method builds
 * its popup with a factory or constructor, sometimes before and sometimes inside the main-thread
 * lambda, and then hands it to OpenPopupAsync through InvokeOnMainThreadAsync. By default
 * OpenPopupAsync first removes the open popups not marked IsRequired, and a one-slot semaphore
 * keeps those remove-then-push sequences from interleaving. ShowProgressAsync and
 * HideProgressAsync share the _progressPopup field. The internal ShowPopupAsync overloads position
 * a popup through its Padding, shifting it upward when it would run off the bottom of the screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Rg.Plugins.Popup.Services;

using Xamarin.Forms;

using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Configurations;

using DRAVEVIO.SmartSensor.UI.Phone.Utils;
using DRAVEVIO.SmartSensor.UI.Phone.Views;
using DRAVEVIO.SmartSensor.UI.Phone.Popups;
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;

[assembly: Dependency(typeof(DRAVEVIO.SmartSensor.UI.Phone.PopupManager))]

namespace DRAVEVIO.SmartSensor.UI.Phone
{
    public class PopupManager : IPopupManager
    {
        #region Properties

        /// <summary>
        /// Resolved through DependencyManager when the instance is constructed, so these services
        /// must be registered before the dependency service first creates this class.
        /// </summary>
        private readonly ILocalization _localization = DependencyManager.Resolve<ILocalization>();
        private readonly ILogger _logger = DependencyManager.Resolve<ILogger>();
        /// <summary>
        /// Initial count 1 lets only one OpenPopupAsync call clear and push at a time.
        /// </summary>
        readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        private static PopupManager _current;
        /// <summary>
        /// Lazily caches the instance registered with DependencyService; if that instance is not a
        /// PopupManager the cast yields null, and the lookup is repeated on the next access.
        /// </summary>
        internal static PopupManager Current => _current = _current ?? DependencyService.Get<IPopupManager>() as PopupManager;

        #endregion

        #region IPopupManager

        public async Task<IPopup> ShowMessageAsync(string title, string message, string cancelText = null, string confirmText = null, DialogClosedEventHandler closedCallback = null, bool isRequired = false)
        {
            // Logged before the popup is built, so the message is recorded even if showing it
            // fails.
            _logger.Log($"{title} : {message}");

            if (confirmText == null)
            {
                // Only a null confirmText is replaced with the localized OK label; an empty string
                // is passed on unchanged, and cancelText keeps whatever was given, including null.
                confirmText = _localization.GetString("Button_OK");
            }
            var popup = DialogPopup.Create(message, title, cancelText, confirmText, closedCallback);
            // Set before opening, so later OpenPopupAsync calls that clear the stack leave this
            // popup in place when isRequired is true.
            popup.IsRequired = isRequired;
            
            // The await finishes once the popup has been pushed, not when the user dismisses it;
            // the closed callback reports that.
            await InvokeOnMainThreadAsync(async () => await OpenPopupAsync(popup));
            return popup;
        }

        public async Task<IPopup> ShowMessageAsync(string message, bool closePopups = true, bool isRequired = false)
        {
            _logger.Log(message);

            // Shows no title or cancel button, and the confirm text is the literal "Ok" rather
            // than a localized string; closePopups false keeps the popups already open.
            var popup = DialogPopup.Create(message, null, null, "Ok", null);
            popup.IsRequired = isRequired;
            
            await InvokeOnMainThreadAsync(async () => await OpenPopupAsync(popup, closePopups));
            return popup;
        }

        public async Task<IPopup> ShowMessageAndAutoHideAsync(string title, string message, DialogClosedEventHandler closedCallback = null, TimeSpan? autoHideTime = null)
        {
            _logger.Log($"{title} : {message}");
            
            // The "Ok" confirm text is never visible because the buttons are hidden before the
            // popup opens.
            var popup = DialogPopup.Create(message, title, null, "Ok", closedCallback);
            await InvokeOnMainThreadAsync(async () =>
            {
                popup.HideButtons();
                await OpenPopupAsync(popup);
                // The whole lambda is awaited, so the returned task completes only after the delay
                // (2 seconds when autoHideTime is null) and the close. If the user has already
                // dismissed the popup, ClosePopupAsync finds it missing from the stack and does
                // nothing.
                await Task.Delay(autoHideTime ?? TimeSpan.FromSeconds(2));
                await ClosePopupAsync(popup);
            });

            return popup;
        }

        public async Task ShowDeleteAssetPopupAsync(string assetName, bool isResetVisible, IEnumerable<IMenuItemModel> reasons, 
            DeleteAssetClosedEventHandler closedCallback = null)
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var deleteAssetPopup = DeleteAssetPopup.Create(assetName, isResetVisible, reasons, closedCallback);
                await OpenPopupAsync(deleteAssetPopup);
            });
        }

        public async Task ShowUserAgreementAsync(string htmlText, DialogClosedEventHandler closedCallback = null)
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var popup = UserAgreementPopup.Create(htmlText, closedCallback);
                await OpenPopupAsync(popup);
            });
        }

        public async Task<ISyncPopup> ShowSyncPopupAsync(IEnumerable<ISyncPopupItemModel> syncPopupItems)
        {
            // Built on the calling thread and returned so the caller can keep updating the open
            // sync popup.
            var syncPopup = new SyncPopup(syncPopupItems);
            await InvokeOnMainThreadAsync(async () => await OpenPopupAsync(syncPopup));
            return syncPopup;
        }

        public async Task<IPopup> ShowPowerSavingConfigPopupAsync(PowerSavingConfig info, PowerSavingValidator validator, PowerSavingClosedEventHandler closedCallback = null)
        {
            // Returned to the caller as IPopup, for example so it can later be passed to
            // HidePopupAsync.
            var dialogPopup = PowerSavingPopup.Create(info, validator, closedCallback);
            
            await InvokeOnMainThreadAsync(async () => await OpenPopupAsync(dialogPopup));
            return dialogPopup;
        }

        public async Task<IPopup> ShowPowerSavingWeekDetailsAsync(PowerSavingWeekConfig weeklySchedule, bool isSuccessfulOperationPopup, EventHandler editPowerSavingCallback)
        {
            var popup = WeeklyPowerSavingInfoPopup.Create(weeklySchedule, isSuccessfulOperationPopup, editPowerSavingCallback);
            await InvokeOnMainThreadAsync(async () => await OpenPopupAsync(popup));
            return popup;
        }

        public async Task ShowAddLabelPopupAsync(AddLabelClosedEventHandler closedCallback = null)
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var popup = AddLabelPopup.Create(closedCallback);
                await OpenPopupAsync(popup);
            });
        }

        public async Task<IRawDataPopup> ShowRetrieveRawDataPopupAsync(DialogClosedEventHandler closedCallback = null)
        {
            // The returned IRawDataPopup gives the caller a handle to the opened popup.
            var retrieveRawDataPopup = RetrieveRawDataPopup.Create(closedCallback);
            await InvokeOnMainThreadAsync(async () => await OpenPopupAsync(retrieveRawDataPopup));
            return retrieveRawDataPopup;
        }

        public async Task ShowChinaLawPopupAsync(DialogClosedEventHandler closedCallback)
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var popup = ChinaLawPopup.Create(closedCallback);
                await OpenPopupAsync(popup);
            });
        }

        public async Task ShowLanguageSelectorPopupAsync(List<IMenuItemModel> languages, PreferedLanguaeClosedEventHandler closedCallback)
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var popup = LanguageSelectorPopup.Create(languages, closedCallback);
                await OpenPopupAsync(popup);
            });
        }

        public async Task ShowSpeedRotationDirectionPopupAsync(RotationDirectionEventHandler closedCallback)
        {
            await InvokeOnMainThreadAsync(async () => {
                var popup = SpeedRotationDirectionPopup.Create(closedCallback);
                await OpenPopupAsync(popup);
            });
        }

        public async Task ShowAddEventPopupAsync(IEnumerable<EventLogSubTypeResponse> subtypes, AddEventLogClosedEventHandler closedCallback = null)
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var popup = AddEventPopup.Create(subtypes, closedCallback);
                await OpenPopupAsync(popup);
            });
        }

        public async Task ShowSensorConfigPopupAsync(SensorConfigData sensorConfig, DialogClosedEventHandler closedCallback = null) 
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var popup = SensorConfigPopup.Create(sensorConfig, closedCallback);
                await OpenPopupAsync(popup);
            });
        }

        public async Task ShowSensorCalibratedDataPopupAsync(SensorCalibratedData calibratedData, DialogClosedEventHandler closedCallback = null) 
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var sensorCalibratedDataPopup = SensorCalibratedDataPopup.Create(calibratedData, closedCallback);
                await OpenPopupAsync(sensorCalibratedDataPopup);
            });
        }

        public async Task ShowMountedSensorPopupAsync(DialogClosedEventHandler closedCallback) 
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var popup = SensorMountedPopup.Create(closedCallback);
                await OpenPopupAsync(popup);
            });
        }

        public async Task ShowAddAssetSuccessPopupAsync(DialogClosedEventHandler closedCallback)
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var popup = AddAssetSuccessPopup.Create(closedCallback);
                await OpenPopupAsync(popup);
            });  
        }

        public async Task ShowPlantMapPopupAsync(PlantWithHealthResponse plant, 
                                               IEnumerable<AssetResponse> plantAssets, 
                                               PlantMapPopupAssetSelectedEventHandler assetSelectedCallback)
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var popup = PlantMapPopup.Create(plant, plantAssets, assetSelectedCallback);
                await OpenPopupAsync(popup);
            });
        }

        public async Task ShowChangePasswordPopupAsync(ChangePasswordValidator validator, string defaultPasskey, ChangePasswordClosedEventHandler closedCallback)
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var popup = ChangePasswordPopup.Create(validator, defaultPasskey, closedCallback);
                await OpenPopupAsync(popup);
            });
        }

        public async Task ShowEnterPasswordPopupAsync(EnterPasswordClosedEventHandler closedCallback)
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var popup = EnterPasswordPopup.Create( closedCallback);
                await OpenPopupAsync(popup);
            });
        }

        public async Task ShowChooseSubscriptionAsync(SensorSubscriptionDetailsResponse originalSubscription, SensorSubscriptionDetailsResponse newSubcription, ChooseSubscriptionClosedEventHandler closedCallback)
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var popup = ChooseSubscriptionPopup.Create(originalSubscription, newSubcription, closedCallback);
                await OpenPopupAsync(popup);
            });
        }

        public async Task ShowSelectConfigProfilePopupAsync(IEnumerable<ConfigurationProfile> configProfiles, SelectAssetTypeEventHandler closedCallback = null) 
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                var popup = SelectConfigProfilePopup.Create(configProfiles, closedCallback);
                await OpenPopupAsync(popup);
            });
        }

        public async Task ShowProgressAsync(string description)
        {
            await InvokeOnMainThreadAsync(async () => 
            {
                // A null description falls back to the localized please-wait text. The field is
                // overwritten, and the earlier progress popup is removed by OpenPopupAsync's
                // clearing step only if it is not marked IsRequired.
                _progressPopup = new ProgressPopup(description ?? _localization.GetString("Text_PleaseWait"));
                await OpenPopupAsync(_progressPopup);
            });
        }

        public async Task HideProgressAsync()
        {
            await InvokeOnMainThreadAsync(async () => 
            {
                // ClosePopupAsync accepts null and popups already gone from the stack, so hiding
                // when no progress is shown does nothing.
                await ClosePopupAsync(_progressPopup);
                // Cleared so IsProgressShown reports false afterwards.
                _progressPopup = null;
            });
        }

        public async Task HidePopupAsync(IPopup popup)
        {
            await InvokeOnMainThreadAsync(async () => 
            {
                // The cast yields null for an IPopup that does not derive from PopupBase, and
                // ClosePopupAsync then does nothing.
                await ClosePopupAsync(popup as PopupBase);
            });
        }

        public bool IsProgressShown()
        {
            // Reflects only the field, so it stays true if the progress popup was removed from the
            // stack by some other path until HideProgressAsync runs.
            return _progressPopup != null;
        }

        /// <summary>
        /// Written only inside main-thread lambdas; IsProgressShown reads it from whichever thread
        /// calls it.
        /// </summary>
        private ProgressPopup _progressPopup;

        #endregion

        #region Internal Methods

        internal async Task ShowPopupAsync(PopupBase popup, View relativeView, PopupRelativePosition relativePosition, Thickness? margin = null, bool closePopups = true)
        {
            await InvokeOnMainThreadAsync(async () => 
            {
                // y always sits just under the anchor view: a view at screen Y 100 with height 40
                // gives y = 140.
                var rectangle = relativeView.GetScreenCoordinates();
                double x = 0;
                double y = rectangle.Y + relativeView.Height;
                switch (relativePosition)
                {
                    case PopupRelativePosition.Below:
                        // The popup starts at the left screen edge; enum values not listed here
                        // also leave x at 0.
                        x = 0;
                        break;
                    case PopupRelativePosition.BelowAndLeftAligned:
                        x = rectangle.X;
                        break;
                    case PopupRelativePosition.BelowAndRightAligned:
                        // Aligns the popup's right edge with the view's right edge: X 20, view
                        // width 200, popup width 150 gives x = 70.
                        x = rectangle.X + relativeView.Width - popup.GetPopupWidth();
                        break;
                }

                // Only the margin's Left and Top shift the popup; Right and Bottom are ignored.
                if (margin != null)
                {
                    x += margin.Value.Left;
                    y += margin.Value.Top;
                }
                // May still move y upward so the popup fits above the bottom of the screen.
                SetPopupPosition(popup, x, y);
                await OpenPopupAsync(popup, closePopups);

            });
        }

        internal async Task ShowPopupAsync(PopupBase popup, PopupPosition positon = PopupPosition.Center)
        {
            await InvokeOnMainThreadAsync(async () =>
            {
                // Only Bottom changes the layout; Center and any other value open the popup
                // without setting a position.
                if (positon == PopupPosition.Bottom)
                {
                    // Computed from the popup's own height so its lower edge lands at the bottom
                    // of the screen.
                    var y = ViewUtils.GetBottomYCoordinateFor(popup.GetPopupHeight());

                    SetPopupPosition(popup, 0, y);
                }

                await OpenPopupAsync(popup);
            });
        }

        #endregion

        #region Private Methods

        async Task OpenPopupAsync(PopupBase popup, bool closePopups = true)
        {
            try
            {
                // A null popup still takes and releases the semaphore but shows nothing.
                await _semaphore.WaitAsync();
                if (popup != null)
                {
                    var popupNavigation = PopupNavigation.Instance;
                    // With closePopups false the new popup is stacked on top of whatever is
                    // already open.
                    if (closePopups && popupNavigation.PopupStack.Any())
                    {
                        // ToList snapshots the stack before removal, because RemovePageAsync
                        // changes the collection being iterated; popup pages that are not
                        // PopupBase are never removed here.
                        var popups = popupNavigation.PopupStack.OfType<PopupBase>().Where(p => p.IsRequired == false).ToList();
                        foreach (var currentPopup in popups)
                        {
                            await popupNavigation.RemovePageAsync(currentPopup);
                        }
                    }
                    await popupNavigation.PushAsync(popup);
                }
            }
	        finally
            {
                // Released in finally so a failing RemovePageAsync or PushAsync does not block
                // every later open.
                _semaphore.Release();
            }
        }

        async Task ClosePopupAsync(PopupBase popup) 
        {
            if (popup != null)
            {
                var popupNavigation = PopupNavigation.Instance;
                // The popup may already be gone after a user dismissal or a clearing step in
                // OpenPopupAsync, so it is removed only if still on the stack; this path does not
                // take the semaphore.
                if (popupNavigation.PopupStack.Contains(popup))
                {
                    await popupNavigation.RemovePageAsync(popup);
                }
            }
        }

        /// <summary>
        /// Positions the popup by turning x and y into left and top padding. Example: screen height
        /// 800, y 600 and popup height 300 leave 200 below, an overflow of 100, so y becomes 500.
        /// </summary>
        private void SetPopupPosition(PopupBase popup, double x, double y)
        {
            var screenHeight = ViewUtils.GetScreenHeight();
            var bottomSpace = screenHeight - y;
            var popupHeight = popup.GetPopupHeight();
            var popupYCoordinateOffset = popupHeight - bottomSpace;
            if (popupYCoordinateOffset > 0)
            {
                y = y - popupYCoordinateOffset;
                // After moving up, y is not allowed above the navigation bar height, even if the
                // popup then still overflows the bottom.
                y = Clamp(y, min: NavigationBar.HeightDefined);
            }

            var minWidth = 0;
            var minHeight = 0;
            // The upper bounds are double.MaxValue, so the two clamps below only stop negative
            // coordinates.
            var maxWidth = double.MaxValue;
            var maxHeight = double.MaxValue;
            x = Clamp(x, minWidth, maxWidth);
            y = Clamp(y, minHeight, maxHeight);

            popup.Padding = new Thickness(x, y, 0, 0);
        }

        /// <summary>
        /// Invokes a function on the mainthread asynchronously
        /// </summary>
        /// <param name="func">Function to execute</param>
        async Task InvokeOnMainThreadAsync(Func<Task> func)
        {
            // Bridges the fire-and-forget BeginInvokeOnMainThread to an awaitable task that
            // completes only after func's own task has finished, including any delays it awaits.
            var isCompleted = new TaskCompletionSource<bool>();

            // If func throws, the exception is passed on to the awaiting caller.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await func();
                    isCompleted.TrySetResult(true);
                }
                catch (Exception e)
                {
                    isCompleted.TrySetException(e);
                }
            });
            // Rethrows any exception from func here, on the caller's side.
            await isCompleted.Task;
        }

        private double Clamp(double value, double min = double.MinValue, double max = double.MaxValue)
        {
            // The minimum is checked first, so if min exceeds max the result is min; Clamp(-5, 0)
            // returns 0.
            if (value < min) return min;
            return value > max ? max : value;
        }

        #endregion
    }
}
