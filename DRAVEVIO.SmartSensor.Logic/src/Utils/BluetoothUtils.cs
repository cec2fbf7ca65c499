/*
 * Gates Bluetooth LE work on the device being ready and walks the user through turning on Location
 * (Android only) and Bluetooth. InvokeBleOperationAsync calls PrepareBluetoothAsync, which first
 * checks location and then polls CheckAndActivateBluetoothAsync. Each dialog uses a
 * TaskCompletionSource so the flow resumes only after the user has answered. The static
 * _cachedState is shared by every call and by the dialog callback. It moves to Starting once
 * activation is requested and stays there until the platform reports Bluetooth active or the
 * five-second timeout ends the wait.
 */
namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using DRAVEVIO.SmartSensor.Logic.Contracts;
    using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
    using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
    using Xamarin.Forms;

    public class BluetoothUtils
    {
        private static readonly IPlatformFeatures _platformFeatures = DependencyService.Get<IPlatformFeatures>();
        private static readonly IPopupManager _popup = DependencyService.Get<IPopupManager>();
        private static readonly ILocalization _localization = DependencyService.Get<ILocalization>();

        /// <summary>
        /// Static, so the state carries over from one call to the next. The catch in
        /// PrepareBluetoothAsync resets it to Off.
        /// </summary>
        private static BluetoothState _cachedState = BluetoothState.Off;

        public enum BluetoothState
        {
            On,
            Off,
            /// <summary>
            /// Activation has been requested but the platform does not yet report Bluetooth as
            /// active.
            /// </summary>
            Starting
        }

        /// <summary>
        /// Runs func only when Bluetooth is on and the sensor range is not OutOfRange; returns
        /// false otherwise, showing the matching error when showMessages is true.
        /// </summary>
        public static async Task<bool> InvokeBleOperationAsync(Func<Task> func, SensorRange sensorRange = SensorRange.Far, bool showMessages = true)
        {
            BluetoothState state = await PrepareBluetoothAsync(showMessages);
            if (state == BluetoothState.On)
            {
                if (sensorRange != SensorRange.OutOfRange)
                {
                    // Exceptions thrown by func reach the caller; they are not turned into false.
                    await func();
                    return true;
                }
                if (showMessages)
                {
                    await _popup.ShowMessageAsync(_localization.GetString("Text_RangeError"));
                }
            }
            else if (showMessages)
            {
                await _popup.ShowMessageAsync(_localization.GetString("Text_BluetoothError"));
            }
            return false;
        }

        public static async Task<BluetoothState> PrepareBluetoothAsync(bool showMessages = true)
        {
            // When location is off or its permission is missing, Bluetooth is never checked or
            // prompted for.
            if (await CheckAndActivateLocationAsync(showMessages))
            {
                try
                {
                    var cs = new CancellationTokenSource();
                    bool isTimeOutSet = false;
                    // Polls until the state is no longer Starting. An Off state, including one
                    // left after the user cancels the dialog, ends the loop at once.
                    return await Task.Run(async () =>
                    {
                        BluetoothState result;
                        do
                        {
                            result = await CheckAndActivateBluetoothAsync(showMessages);
                            if (result == BluetoothState.Starting)
                            {
                                if (!isTimeOutSet)
                                {
                                    // The five-second limit starts at the first Starting result,
                                    // not when the method is called.
                                    cs.CancelAfter(TimeSpan.FromSeconds(5));
                                    isTimeOutSet = true;
                                }
                                await Task.Delay(100);
                                // After the timeout, the OperationCanceledException thrown here
                                // lands in the catch. So does any other failure inside the loop.
                                cs.Token.ThrowIfCancellationRequested();
                            }
                        } while (result == BluetoothState.Starting);
                        return result;
                    }, cs.Token);
                }
                catch (Exception)
                {
                    // A timeout or error is reported as Off and also cached, so the next check
                    // starts from Off.
                    return _cachedState = BluetoothState.Off;
                }
            }
            else
            {
                return BluetoothState.Off;
            }
        }

        private static async Task<BluetoothState> CheckAndActivateBluetoothAsync(bool showMessages)
        {
            // A Starting state becomes On once the platform reports Bluetooth active and otherwise
            // stays Starting, so no prompt appears while activation is under way. Any other state
            // is read fresh as On or Off.
            _cachedState = _cachedState == BluetoothState.Starting
                ? (_platformFeatures.IsBluetoothActive() ? BluetoothState.On : BluetoothState.Starting)
                : (_platformFeatures.IsBluetoothActive() ? BluetoothState.On : BluetoothState.Off);
            if (_cachedState == BluetoothState.Off && showMessages)
            {
                var completionSource = new TaskCompletionSource<bool>();
                // The cancel button is offered only on Android; the other platforms get only OK.
                string neutralButtonText = Device.RuntimePlatform == Device.Android ? _localization.GetString("Button_Cancel") : null;
                string positiveButtonText = _localization.GetString("Button_OK");
                await
                    _popup.ShowMessageAsync(_localization.GetString("Title_BluetoothOff"),
                        _localization.GetString("Text_BluetoothOff"), neutralButtonText, positiveButtonText,
                        result =>
                        {
                            if (result == DialogResult.Ok)
                            {
                                if (_platformFeatures.ActivateBluetooth())
                                {
                                    // Only a successful activation request moves the state to
                                    // Starting, which keeps the polling loop in
                                    // PrepareBluetoothAsync going.
                                    _cachedState = BluetoothState.Starting;
                                }
                            }
                            completionSource.TrySetResult(true);
                        }, true);
                // Waits for the dialog callback, so the value returned below reflects the user's
                // choice.
                await completionSource.Task;
            }
            return _cachedState;
        }

        private static async Task<bool> CheckAndActivateLocationAsync(bool showMessages)
        {
            // iOS skips the location check entirely.
            if (Device.RuntimePlatform == Device.iOS)
            {
                return true;
            }

            if (await PermissionUtils.CheckPermissionAsync(PermissionType.Location))
            {
                bool isLocationEnabled = _platformFeatures.IsLocationActive();
                if (!isLocationEnabled && showMessages)
                {
                    var completionSource = new TaskCompletionSource<bool>();
                    await
                        _popup.ShowMessageAsync(_localization.GetString("Title_LocationOff"),
                            _localization.GetString("Text_LocationOff"), _localization.GetString("Button_Cancel"), _localization.GetString("Button_OK"),
                            result =>
                            {
                                if (result == DialogResult.Ok)
                                {
                                    _platformFeatures.ActivateLocation();
                                }
                            	    // Releases the wait below whichever button is chosen.
                            	    completionSource.TrySetResult(true);
                            }, true);
                    await completionSource.Task;
                }
                // Returns the value read before the dialog, so turning location on from the dialog
                // still gives false for this call.
                return isLocationEnabled;
            }
            return false;
        }
    }
}
