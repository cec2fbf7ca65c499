/*
 * Base for jobs that work with one sensor through the connectivity SDK. A subclass implements
 * ExecuteJobAsync. There it calls BeginAsync with a device id to switch Bluetooth on, stop
 * discovery, look up the device and open a connection, then runs commands through
 * ExecuteCommandAsync and finishes with EndAsync. While active, the job is registered as a
 * connection listener. Disconnects, connection failures, timeouts and other command failures each
 * show a localized message and then call EndAsync(false). SDK flow events are turned into status
 * strings by a translator keyed by device type and passed to OnStatusChanged when the parameter
 * enables status events.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;
using DRAVEVIO.Connectivity.SDK.Core;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Helpers;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Utils;
using Device = DRAVEVIO.Connectivity.SDK.Core.Model.Device;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common
{
    public abstract class SdkJobBase<TParameter, TCallback> : ISdkJob<TParameter, TCallback>, IConnectionListener, IDeviceCommandListener, IFlowEventListener
        where TParameter: SdkJobParameterBase
        where TCallback: ISdkJobCallback
    {
        #region Fields

        private readonly IPopupManager _popup;
        private readonly ILocalization _localization;

        private readonly DRAVEVIO.Connectivity.SDK.Core.Scanner.IScannerManager _scannerManager;
        private readonly IConnectionManager _connectionManager;
        private readonly DRAVEVIO.Connectivity.SDK.Core.Devices.IDeviceManager _deviceManager;

        private Device _device;
        private IEventTranslator _eventTranslator;
        private IDeviceConnection _deviceConnection;

        /// <summary>
        /// Set by BeginAsync and cleared by EndAsync; it stops BeginAsync from reconnecting while a
        /// run is in progress, and ShowMessageAsync shows nothing while it is false.
        /// </summary>
        private bool _isActive;

        private TParameter _parameter;
        private TCallback _callback;

        #endregion

        #region Methods

        // ReSharper disable once InconsistentNaming
        private static readonly ILogger _logger = DependencyService.Get<ILogger>();

        /// <summary>
        /// Called by ExecuteAsync after the parameter and callback are stored, so the Parameter and
        /// Callback properties already hold them here.
        /// </summary>
        protected abstract Task ExecuteJobAsync(TParameter parameter, TCallback callback = default(TCallback));

        public SdkJobBase(ILocalization localization, IPopupManager popup)
        {
            _popup = popup;
            _localization = localization;

            _scannerManager = ConnectivityCoreSdk.ScannerManager;
            _connectionManager = ConnectivityCoreSdk.ConnectionManager;
            _deviceManager = ConnectivityCoreSdk.DeviceManager;
        }

        /// <summary>
        /// A parameter of another type arrives as null. Then ShowErrorMessages and
        /// DispatchStatusEvents act as false and AutoConnectionClose as true, through the null
        /// checks below.
        /// </summary>
        public async Task ExecuteAsync(object parameter, object callback = null)
        {
            var callbackCast = callback is TCallback ? (TCallback)callback : default(TCallback);
            await ExecuteAsync(parameter as TParameter, callbackCast);
        }

        public async Task ExecuteAsync(TParameter parameter, TCallback callback = default(TCallback))
        {
            _parameter = parameter;
            _callback = callback;

            await ExecuteJobAsync(parameter, callback);
        }

        public async Task CancelAsync()
        {
            // Always runs listener removal and OnEnd even when no run is active; the callback is
            // cleared only afterwards, so OnEnd can still reach it.
            await EndAsync(false, null, false, DispatchEndEvent.Always);

            _callback = default(TCallback);
        }

        /// <summary>
        /// Because this is async void, Dispose can return to its caller before EndAsync has
        /// finished.
        /// </summary>
        public async void Dispose()
        {
            await EndAsync(false);
        }

        protected async Task<bool> BeginAsync(string deviceId)
        {
            // When already active, the existing connection state is returned unchanged.
            if (!_isActive)
            {
                _device = null;
                _deviceConnection = null;

                _isActive = true;

                // get device
                if (!string.IsNullOrEmpty(deviceId))
                {
                    // BeginAsync goes on to discovery and lookup only when this returns On; any
                    // other state leaves _device null.
                    var btStatus = await BluetoothUtils.PrepareBluetoothAsync(true);
                    if (btStatus == BluetoothUtils.BluetoothState.On)
                    {
                        // free up bluetooth radio
                        await _scannerManager.StopDiscoveryAsync(DeviceConstants.SupportedDeviceTypes);

                        // get device connection
                        _device = _deviceManager.GetDevice(deviceId);
                        if (_device != null)
                        {
                            // The translator must be set before the ConnectingEvent below, because
                            // DispatchStatusEvent ignores events while it is null.
                            _eventTranslator = DependencyManager.ResolveKeyed<IEventTranslator>(_device.DeviceType.ToSensorTypeKey());

                            // Registered before GetConnectionAsync, so connection callbacks raised
                            // while connecting reach this job.
                            _connectionManager.AddConnectionListener(Device, this);
                            DispatchStatusEvent(CustomFlowEvents.ConnectingEvent);
                            _deviceConnection = await _connectionManager.GetConnectionAsync(Device);
                        }
                    }
                }

                // Covers an empty id, Bluetooth not on, or an unknown device. If the device was
                // found but no connection came back, this branch is skipped and only the false
                // result below reports it.
                if (_device == null && _deviceConnection == null)
                {
                    OnDeviceConnectionFailed(null);
                }
            }

            // True only when a connection exists; a subclass should stop its job on false.
            return _isActive && _deviceConnection != null;
        }

        protected enum DispatchEndEvent
        {
            Default,    // dispatch only when job has been active
            Always,     // always dispatch end event
            Never       // no end event dispatch
        }

        protected async Task EndAsync(bool isSuccessful, string message = null, bool forceKeepingConnection = false, DispatchEndEvent dispatchEndEvent = DispatchEndEvent.Default)
        {
            // Kept in a local because _device may be cleared below but is still needed for
            // listener removal and closing.
            var device = _device;
            // Example: CancelAsync on an idle job passes Always, so OnEnd still runs with a null
            // device.
            if (_isActive || dispatchEndEvent == DispatchEndEvent.Always)
            {
                _isActive = false;

                // remove listener
                _eventTranslator = null;
                if (device != null)
                {
                    _connectionManager.RemoveConnectionListener(device, this);
                }

                // dispatch on end event
                if (dispatchEndEvent != DispatchEndEvent.Never)
                {
                    OnEnd(device, isSuccessful, message);
                }
            }

            // Closing is decided apart from the active state. A failure always closes unless
            // forceKeepingConnection is set. A success closes unless the parameter sets
            // AutoConnectionClose to false.
            if (device != null && !forceKeepingConnection)
            {
                var autoConnectionClose = (Parameter?.AutoConnectionClose ?? true);
                if (!isSuccessful || autoConnectionClose)
                {
                    _device = null;
                    _deviceConnection = null;

                    // If the active branch above ran, _eventTranslator is already null, so this
                    // event is not passed to OnStatusChanged.
                    DispatchStatusEvent(CustomFlowEvents.EndEvent);
                    await _connectionManager.CloseConnectionAsync(device);
                }
            }
        }

        public virtual void OnDeviceConnected(Device device, IDeviceConnection connection)
        {
        }

        /// <summary>
        /// The message is shown before EndAsync, because ShowMessageAsync shows nothing once
        /// _isActive is false.
        /// </summary>
        public virtual async void OnDeviceDisconnected(Device device)
        {
            var message = _localization.GetString("Text_ConnectionSensorLost");
            await ShowMessageAsync(message);

            await EndAsync(false, message);
        }

        public virtual async void OnDeviceConnectionFailed(Device device)
        {
            var message = _localization.GetString("Text_ConnectionSensorFailed");
            await ShowMessageAsync(message);

            await EndAsync(false, message);
        }

        public void OnEvent(FlowEventType eventType, object payload)
        {
            DispatchStatusEvent(eventType, payload);
        }

        /// <summary>
        /// DeviceConnectionException is handled like a disconnect, TimeoutException like a
        /// connection timeout, and any other exception like a communication error.
        /// </summary>
        public void OnFail(Exception exception)
        {
            if (exception is DeviceConnectionException)
            {
                OnDeviceDisconnected(_device);
            }
            else if (exception is TimeoutException)
            {
                OnConnectionTimeout();
            }
            else
            {
                OnCommunicationError();
            }
        }

        protected virtual async void OnConnectionTimeout()
        {
            var message = _localization.GetString("Text_ConnectionTimeout");
            await ShowMessageAsync(message);

            await EndAsync(false, message);
        }

        protected virtual async void OnCommunicationError()
        {
            var message = _localization.GetString("Text_CommunicatingError");
            await ShowMessageAsync(message);

            await EndAsync(false, message);
        }

        protected virtual void OnStatusChanged(Device device, string status)
        {
        }

        protected virtual void OnEnd(Device device, bool isSuccessful, string message)
        {
        }

        protected async Task<TOutput> ExecuteCommandAsync<TDeviceType, TListener, TInput2, TOutput>(IDeviceCommand<TDeviceType, TListener, TInput2, TOutput> command, FlowEventType eventType = null, TListener listener = default(TListener), TInput2 parameter = default(TInput2))
            where TDeviceType : DeviceType
            where TListener : IDeviceCommandListener
        {
            // Without a connection, the command is not sent; the disconnect path ends the job and
            // the caller gets default(TOutput), so for example null for reference outputs.
            if (_deviceConnection != null)
            {
                DispatchStatusEvent(eventType);
                return await _deviceConnection.ExecuteCommandAsync(command, parameter, listener);
            }
            else
            {
                OnDeviceDisconnected(_device);
                return default(TOutput);
            }
        }

        protected async Task ShowMessageAsync(string message)
        {
            // Popups need an active run and a parameter with ShowErrorMessages set; with no
            // parameter, nothing is shown.
            if (_isActive && (_parameter?.ShowErrorMessages ?? false))
            {
                await _popup.ShowMessageAsync(message, true, false);
            }
        }

        private void DispatchStatusEvent(FlowEventType eventType, object payload = null)
        {
            // A null eventType, as sent by ExecuteCommandAsync when none is given, sends no
            // status.
            if (_eventTranslator != null && eventType != null)
            {
                if (_parameter?.DispatchStatusEvents ?? false)
                {
                    var status = _eventTranslator.Translate(eventType, payload);
                    OnStatusChanged(Device, status);
                }
            }
        }

        #endregion

        #region Properties

        protected Device Device => _device;
        protected TParameter Parameter => _parameter;
        /// <summary>
        /// Settable so a subclass can replace the callback after ExecuteAsync has stored it.
        /// </summary>
        protected TCallback Callback
        {
            get { return _callback; }
            set { _callback = value; }
        }
        protected ILocalization Localization => _localization;
        #endregion
    }
}
