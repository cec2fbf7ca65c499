/*
 * Runs a sensor-picking screen: it scans for nearby sensors, lists them in NearbyDevices, and when
 * the user picks one it runs the flow named by the navigation parameters. The add-asset flow is a
 * chain of callbacks: backend validation, authentication, configuration-profile selection,
 * nameplate read, shock detection, self test, and then the add-asset page. A step that the sensor
 * type does not support is skipped by calling that step's own result callback directly. The
 * replace and master-slave sync flows each hand the picked sensor to one use case and go back on
 * success. Fields shared across steps carry data along the chain, a failure returns to scanning,
 * and a picked device marked as pairing keeps page start and stop from touching the scan.
 */
using DRAVEVIO.Connectivity.SDK.Core.Model;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Helpers;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest;
using static DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ShockDetection;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor;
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
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Device = DRAVEVIO.Connectivity.SDK.Core.Model.Device;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
	public class SensorScanViewModel : PageBaseViewModel,
		ScanSensorsUseCase.ICallback, ReadNameplateUseCase.ICallback, ShockDetectionUseCase.ICallback,
		SelfTestUseCase.ICallback, AuthenticationUseCase.ICallback, ReplaceSensorUseCase.ICallback,
		SelectConfigProfileUseCase.ICallback, SynchronizeMasterSlaveUseCase.ICallback
	{
		/// <summary>
		/// If no sensor has been listed when this period ends, scanning stops and the not-found
		/// state is shown; a scan that has found devices keeps running.
		/// </summary>
		private static readonly TimeSpan SensorScanningTime = TimeSpan.FromSeconds(30);

		private readonly AssetRepository _assetRepository;
		private readonly PackageDropRepository _packageDropRepository;

		private readonly ScanSensorsUseCase _scanSensorUseCase;
		private readonly ReadNameplateUseCase _readNameplateUseCase;
		private readonly AuthenticationUseCase _authenticationUseCase;
		private readonly ShockDetectionUseCase _shockDetectionUseCase;
		private readonly ReplaceSensorUseCase _replaceSensorUseCase;
		private readonly SynchronizeMasterSlaveUseCase _synchronizeMasterSlaveUseCase;
		private readonly SelfTestUseCase _selfTestUseCase;
		private readonly SelectConfigProfileUseCase _selectConfigProfileUseCase;
		/// <summary>
		/// Shock-detection and self-test features collected during the add-asset flow and passed to
		/// the add-asset page; ResetAddAssetFlow clears them when the page is left.
		/// </summary>
		private readonly ICollection<SensorFeatureRequest> _sensorFeatureRequests;

		/// <summary>
		/// Backend sensor responses keyed by sensor name, so each sensor is fetched at most once
		/// per view model; they supply commissioning state, firmware, the stored profile and the
		/// nameplate.
		/// </summary>
		private readonly IDictionary<string, SensorResponse> _sensorResponseDict;
		/// <summary>
		/// Authentication IDs keyed by sensor name, derived from backend properties or overwritten
		/// by OnAidGenerated.
		/// </summary>
		private readonly IDictionary<string, string> _authenticationIdDict;

		private ReadNameplate.Result _nameplateResult;
		/// <summary>
		/// Device the user picked, null when none; its IsPairing flag keeps OnStart and OnStop from
		/// restarting or stopping the scan while a flow runs.
		/// </summary>
		private DeviceModel _pairingDevice;
		private ScanSensorParameters _scanSensorParameters;
		private Timer _scanTimer;
		/// <summary>
		/// Set before navigating to the add-asset page so that the next OnStart clears the state
		/// that flow left behind.
		/// </summary>
		private bool _isNavigatedToAddAsset;
		/// <summary>
		/// Profile chosen by the select-profile step or loaded from the repository; it is reset at
		/// the start of each add-asset flow and also gates GetBackendNameplate.
		/// </summary>
		private ConfigurationProfile _selectedConfigProfile;

		public SensorScanViewModel()
		{
			NearbyDevices = new ObservableCollection<DeviceModel>();

			_assetRepository = new AssetRepository();
			_packageDropRepository = new PackageDropRepository();

			_scanSensorUseCase = new ScanSensorsUseCase();
			_readNameplateUseCase = new ReadNameplateUseCase(ApiInvoker, Localization);
			_authenticationUseCase = new AuthenticationUseCase(ApiInvoker);
			_selfTestUseCase = new SelfTestUseCase(ApiInvoker);
			_sensorFeatureRequests = new List<SensorFeatureRequest>();
			_shockDetectionUseCase = new ShockDetectionUseCase(ApiInvoker);
			_replaceSensorUseCase = new ReplaceSensorUseCase(ApiInvoker, Popup, Localization);
			_synchronizeMasterSlaveUseCase = new SynchronizeMasterSlaveUseCase(ApiInvoker, Localization);
			_selectConfigProfileUseCase = new SelectConfigProfileUseCase(ApiInvoker, Popup);

			_authenticationIdDict = new Dictionary<string, string>();
			_sensorResponseDict = new Dictionary<string, SensorResponse>();

			Commands["RescanCommand"] = new Command(CmdReScan);
			Commands["PairCommand"] = new Command<DeviceModel>(CmdPair);
		}

		#region === Properties ===

		public ObservableCollection<DeviceModel> NearbyDevices
		{
			get { return Get<ObservableCollection<DeviceModel>>(); }
			set { Set(value); }
		}

		public bool IsScanning
		{
			get { return Get<bool>(); }
			set { Set(value); }
		}

		public bool ShowSensorNotFound
		{
			get { return Get<bool>(); }
			set { Set(value); }
		}

		public string Title
		{
			get { return Get<string>(); }
			set { Set(value); }
		}

		#endregion

		#region === Navigation ===

		public override void OnCreate(object navigationData)
		{
			base.OnCreate(navigationData);

			// Navigation data of any other type leaves the parameters null, so the defaults apply:
			// the add-asset flow, no sensor-type filter, and existing sensors filtered out.
			_scanSensorParameters = navigationData as ScanSensorParameters;
			Title = _scanSensorParameters?.Title ?? Localization.GetString("Title_SelectSensor");
		}

		public override void OnStart()
		{
			base.OnStart();

			if (_isNavigatedToAddAsset)
			{
				ResetAddAssetFlow();
			}

			// While a picked device is pairing, the running flow owns the page, so the scan is not
			// restarted; in every other case each start begins a fresh scan.
			if (_pairingDevice?.IsPairing != true)
			{
				StartScanning();
			}
		}

		public override void OnStop()
		{
			base.OnStop();

			if (_pairingDevice?.IsPairing != true)
			{
				StopScanning();
			}
		}

		#endregion

		#region === Commands ===

		private void CmdReScan()
		{
			StartScanning();
		}

		private void CmdPair(DeviceModel device)
		{
			if (device == null)
			{
				return;
			}

			_pairingDevice = device;
			// StopScanning marks _pairingDevice as pairing, so the device must be assigned first.
			StopScanning();

			// Null parameters or an unlisted action fall back to the add-asset flow.
			switch (_scanSensorParameters?.Action)
			{
				case ScanSensorParameters.ScanSensorAction.AddAsset:
					ExecuteAddAssetFlow(device);
					break;
				case ScanSensorParameters.ScanSensorAction.ReplaceSensor:
					ExecuteReplaceSensorFlow(device);
					break;
				case ScanSensorParameters.ScanSensorAction.SyncMasterSlave:
					ExecuteSyncMasterSlaveSensorsFlow(device);
					break;
				default:
					ExecuteAddAssetFlow(device);
					break;
			}
		}

		#endregion

		#region === ScanSensorsUseCase.ICallback ===

		public void OnScanSensorStatusChanged(Device sensorDevice, SensorStautusChangeType changeType)
		{
			// Devices are matched by Name, which serves as the sensor identifier throughout this
			// class.
			DeviceModel device = NearbyDevices.FirstOrDefault(x => x.Name == sensorDevice.Name);
			switch (changeType)
			{
				case SensorStautusChangeType.Enters:
				case SensorStautusChangeType.Update:
					// An Enters or Update event for a device not yet listed adds it (subject to
					// the type filter); a device already listed only gets its range recomputed
					// from signal strength.
					if (device != null)
					{
						device.Range = SensorUtils.GetSensorRangeFrom(sensorDevice.SignalStrength);
					}
					else
					{
						AddNearbyDevice(sensorDevice);
					}
					break;
				case SensorStautusChangeType.Exits:
					if (device != null)
					{
						NearbyDevices.Remove(device);
					}
					break;
			}
		}

		public void OnScanError(ScanError error)
		{
			// The scan timer is not cancelled here, so if the list is still empty when it fires,
			// the not-found state appears then.
			IsScanning = false;
			ShowSensorNotFound = false;
		}

		#endregion

		#region === Scan sensor ===

		private void AddNearbyDevice(Device device)
		{
			SensorType[] filterBySensorTypes = _scanSensorParameters?.FilterBySensorTypes;
			// A null or empty filter admits every sensor; otherwise the device type is mapped to a
			// SensorTypeKey and only the listed sensor types are added.
			if (filterBySensorTypes != null && filterBySensorTypes.Any())
			{
				SensorTypeKey sensorTypeKey = DeviceTypeUtils.ToSensorTypeKey(device.DeviceType);
				if (!filterBySensorTypes.Contains(sensorTypeKey.SensorType))
				{
					return;
				}
			}

			NearbyDevices.Add(new DeviceModel(device));
		}

		#endregion

		#region === AddAsset ===

		private async void ExecuteAddAssetFlow(DeviceModel device)
		{
			// The progress popup shown here stays up through the chain until GoAddAssetPage or
			// StartScanning hides it.
			_selectedConfigProfile = null;
			await Popup.ShowProgressAsync();

			if (!(await ValidateSensorForCommissioning(_pairingDevice?.Name)))
			{
				// StartScanning also hides the progress popup and clears the picked device.
				StartScanning();
				return;
			}

			// Sensors without nameplate-read support skip authentication and all later device
			// steps and go straight to the page with backend data only.
			if (_readNameplateUseCase.IsSupported(_pairingDevice.SensorTypeKey))
			{
				await ExecuteAuthenticationUseCase();
			}
			else
			{
				GoAddAssetPage();
			}
		}

		private async void GoAddAssetPage()
		{
			await Popup.HideProgressAsync();

			_isNavigatedToAddAsset = true;
			// A backend nameplate takes precedence over one read from the device; it is null when
			// the selected profile differs from the backend's profile.
			NameplateData nameplateInput = GetBackendNameplate();

			await Navigation.GoPageAsync<IAddAssetPage>(
				new EditNameplateParameters
				{
					Action = EditNameplateParameters.NameplateAction.NewAsset,
					SensorTypeKey = _pairingDevice.SensorTypeKey,
					SensorIdentifier = _pairingDevice.Name,
					Nameplate = nameplateInput ?? _nameplateResult?.Nameplate,
					FirmwareVersion = GetFirmwareVersion(),
					SensorFeatureRequests = _sensorFeatureRequests,
					AuthenticationID = _authenticationIdDict.ValueOrDefault(_pairingDevice.Name),
					ConfigurationProfileID = _selectedConfigProfile?.ConfigurationProfileId
				});
			// Clears the picked device only after navigation, because the parameters above read
			// it; the next OnStart then starts scanning.
			StopPairingIfNecessary();
		}

		private void ResetAddAssetFlow()
		{
			_isNavigatedToAddAsset = false;
			// Both use cases ran with AutoConnectionClose set to false, so they are stopped here
			// once the add-asset page is left.
			_authenticationUseCase.Stop();
			_readNameplateUseCase.Stop();
			_nameplateResult = null;
			_sensorFeatureRequests.Clear();
		}

		private async Task<bool> ValidateSensorForCommissioning(string sensorId)
		{
			if (string.IsNullOrEmpty(sensorId))
			{
				return false;
			}

			// Starts true, so a cached response, no network, or any failure other than
			// SensorNotFound all count as registered.
			bool isRegistered = true;
			// The backend is queried only for sensors not cached yet, and only when a network is
			// available.
			if (!_sensorResponseDict.ContainsKey(sensorId) && Connectivity.IsNetworkAvailable())
			{
				await ApiInvoker.InvokeAsync(
					SensorApi.GetSensor(sensorId, _pairingDevice.SensorTypeKey.SensorType)
						.OnSucces((SensorResponse sensor) =>
						{
							if (sensor != null)
							{
								string authid = SensorUtils.GetAuthenticationId(sensor.SensorType.SensorTypeId,
									sensor.Properties);
								_sensorResponseDict[sensorId] = sensor;
								_authenticationIdDict[sensorId] = authid;
							}
						}).OnFailure((ApiError error) =>
						{
							if (error.ErrorCode == ApiErrorCode.SensorNotFound)
							{
								isRegistered = false;
							}
						}));
			}

			// Example: a cached response with IsCommissioned true shows the already-assigned
			// message and returns false; a SensorNotFound failure shows not-found and returns
			// false; no response and no network returns true.
			bool isCommissioned = _sensorResponseDict.ValueOrDefault(sensorId)?.IsCommissioned ?? false;
			if (isCommissioned)
			{
				await Popup.ShowMessageAsync(Localization.GetString("Error_SensorAlreadyAssigned"), true, false);
			}
			else if (!isRegistered)
			{
				await Popup.ShowMessageAsync(Localization.GetString("Error_SensorNotFound"), true, false);
			}
			return !isCommissioned && isRegistered;
		}

		// === Authentication ===
		private async Task ExecuteAuthenticationUseCase()
		{
			if (_authenticationUseCase.IsSupported(_pairingDevice.SensorTypeKey))
			{
				await _authenticationUseCase.ExecuteAsync(new AuthenticationUseCase.Parameter
				{
					WithoutAsset = GetSensorInformation(),
					AutoConnectionClose = false
				}, this);
			}
			else
			{
				// An unsupported authentication step continues exactly as a successful one.
				OnAuthenticationSuccess();
			}
		}

		public async void OnAuthenticationSuccess()
		{
			await ExecuteSelectConfigProfileUseCase();
		}

		public void OnAuthenticationFail()
		{
			StartScanning();
		}

		public void OnAidGenerated(string aid)
		{
			// An AID generated during authentication replaces the backend-derived one for this
			// sensor; later steps receive it through GetSensorInformation.
			_authenticationIdDict[_pairingDevice.Name] = aid;
		}

		// === Select config profile ===

		private async Task ExecuteSelectConfigProfileUseCase()
		{
			if (_selectConfigProfileUseCase.IsSupported(_pairingDevice.SensorTypeKey))
			{
				await _selectConfigProfileUseCase.ExecuteAsync(new SelectConfigProfileUseCase.Parameter
				{
					WithoutAsset = GetSensorInformation()
				}, this);
			}
			else
			{
				OnSelectConfigProfileSuccess(null);
			}
		}

		public async void OnSelectConfigProfileSuccess(ConfigurationProfile configProfile)
		{
			await Popup.ShowProgressAsync();

			// A chosen profile also overwrites the AssetType in the device's SensorTypeKey, which
			// later steps and the add-asset page receive; a null profile falls back to the one
			// stored for the sensor type key.
			if (configProfile != null)
			{
				_pairingDevice.SensorTypeKey.AssetType = configProfile.AssetTypeId;
				_selectedConfigProfile = configProfile;
			}
			else
			{
				_selectedConfigProfile = await _packageDropRepository.GetConfigurationProfileAsync(_pairingDevice.SensorTypeKey);
			}
			await ExecuteReadNameplateUseCase();
		}

		public void OnSelectConfigProfileFail(string message)
		{
			StartScanning();
		}

		// === Read nameplate ===

		private async Task ExecuteReadNameplateUseCase()
		{
			// A usable backend nameplate makes the device read unnecessary; passing null keeps
			// _nameplateResult empty, so the firmware version then comes from the backend.
			if (GetBackendNameplate() == null &&
				_readNameplateUseCase.IsSupported(_pairingDevice.SensorTypeKey))
			{
				await _readNameplateUseCase.ExecuteAsync(new ReadNameplateUseCase.Parameter
				{
					WithoutAsset = GetSensorInformation(),
					AutoConnectionClose = false
				}, this);
			}
			else
			{
				OnReadNameplateFinish(null);
			}
		}

		public async void OnReadNameplateFinish(ReadNameplate.Result result)
		{
			_nameplateResult = result;
			await ExecuteShockDetectionAsync();
		}

		/// <summary>
		/// Progress text from the use cases is not shown on this page.
		/// </summary>
		public void OnCommandProgress(string status)
		{
		}

		public void OnReadNameplateFail()
		{
			StartScanning();
		}

		// === Shock detection ===

		private async Task ExecuteShockDetectionAsync()
		{
			if (_shockDetectionUseCase.IsSupported(_pairingDevice.SensorTypeKey))
			{
				await _shockDetectionUseCase.ExecuteAsync(new ShockDetectionUseCase.Parameter
				{
					WithoutAsset = GetSensorInformation(),
					FirmwareVersion = GetFirmwareVersion(),
					AutoConnectionClose = false,
					ShowErrorMessages = false
				}, this);
			}
			else
			{
				OnShockDetectionResult(null);
			}
		}

		public async void OnShockDetectionResult(ShockDetection.Result result)
		{
			// A null result, from an unsupported or empty step, adds no feature but still
			// continues the chain.
			if (result?.ShockDetectionFeature != null)
			{
				_sensorFeatureRequests.Add(result.ShockDetectionFeature);
			}

			await ExecuteSelfTestAsync();
		}

		// === Self test ===

		private async Task ExecuteSelfTestAsync()
		{
			if (_selfTestUseCase.IsSupported(_pairingDevice.SensorTypeKey))
			{
				await _selfTestUseCase.ExecuteAsync(new SelfTestUseCase.Parameter
				{
					WithoutAsset = GetSensorInformation(),
					FirmwareVersion = GetFirmwareVersion(),
					TriggerNewTest = false,
					AutoConnectionClose = false,
					ShowErrorMessages = false
				}, this);
			}
			else
			{
				OnSelfTestResult(null, false);
			}
		}

		public void OnSelfTestResult(SelfTest.Result result, bool isSupported)
		{
			// Self test is the last step, so the page is opened whether or not a feature was
			// produced.
			if (result?.SelfTestFeature != null)
			{
				_sensorFeatureRequests.Add(result.SelfTestFeature);
			}

			GoAddAssetPage();
		}

		#endregion

		#region === Replace sensor ===

		private async void ExecuteReplaceSensorFlow(DeviceModel device)
		{
			// IsSensorDataChanged tells the caller whether sensor data changed: it is reset here
			// and set only on success. The parameters are non-null here because CmdPair reaches
			// this case only through their Action.
			_scanSensorParameters.IsSensorDataChanged = false;
			await _replaceSensorUseCase.ExecuteAsync(new ReplaceSensorUseCase.Parameters
			{
				OriginalAsset = _scanSensorParameters?.AssetCurrent,
				NewSensor = new SensorInformation
				{
					SensorTypeKey = device.SensorTypeKey,
					DeviceID = device.Name
				}
			}, this);
		}

		public async void OnReplaceSensorSuccess()
		{
			StopPairingIfNecessary();
			_scanSensorParameters.IsSensorDataChanged = true;
			// The success message hides itself and then navigates back to the caller.
			await Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("Text_ReplaceSensorSuccess"),
				r => Navigation.GoBackAsync());
		}

		public async void OnReplaceSensorError(string error)
		{
			await Popup.ShowMessageAsync(Localization.GetString("Text_Error"), error, null,
				Localization.GetString("Button_OK")
			);
			StartScanning();
		}

		#endregion

		#region === Sync master-slave sensors ===

		private async void ExecuteSyncMasterSlaveSensorsFlow(DeviceModel device)
		{
			await Popup.ShowProgressAsync();

			_scanSensorParameters.IsSensorDataChanged = false;

			// The master is the asset already bound to the picked sensor; its properties are
			// loaded only when none are present.
			AssetExtendedResponse masterAsset = await _assetRepository.GetAssetBySensorIdentifier(device.Name);
			if (!masterAsset.AssetProperties.Any())
			{
				await _assetRepository.LoadAssetDetailAsync(masterAsset);
			}

			await _synchronizeMasterSlaveUseCase.ExecuteAsync(new SynchronizeMasterSlaveUseCase.Parameter
			{
				SlaveAsset = _scanSensorParameters?.AssetCurrent,
				MasterAsset = masterAsset
			}, this);
		}

		public async void OnSyncMasterSlaveSuccess()
		{
			await Popup.HideProgressAsync();
			_scanSensorParameters.IsSensorDataChanged = true;
			StopPairingIfNecessary();
			await Popup.ShowMessageAndAutoHideAsync(null, Localization.GetString("Text_SyncSpeedSuccess"),
				r => Navigation.GoBackAsync());
		}

		public async void OnSyncMasterSlaveFail(string message)
		{
			await Popup.ShowMessageAsync(message, true, false);
			StartScanning();
		}

		#endregion

		#region === Utils ===

		private async void StartScanning()
		{
			await Popup.HideProgressAsync();
			IsScanning = true;
			ShowSensorNotFound = false;
			StopPairingIfNecessary();

			// The organization's existing sensor identifiers are excluded in normal scans; for a
			// master-slave sync, only those sensors are requested, because the master must already
			// be an asset.
			IEnumerable<string> currentSensorIdentifiers = await _assetRepository.GetSensorIdentifiers(SessionStore?.AuthSession?.OrganizationID);

			await _scanSensorUseCase.ExecuteAsync(new ScanSensorsUseCase.Parameters
			{
				FilterOutSensorIds = _scanSensorParameters?.Action
					== ScanSensorParameters.ScanSensorAction.SyncMasterSlave ? null : currentSensorIdentifiers,
				RequestedSensorIds = _scanSensorParameters?.Action
					== ScanSensorParameters.ScanSensorAction.SyncMasterSlave ? currentSensorIdentifiers : null,
				ShowMessages = true
			}, this);

			// Cancelling the previous timer keeps one timer running across repeated rescans.
			_scanTimer?.Cancel();
			_scanTimer = TimerUtils.StartTimer(SensorScanningTime, () =>
			{
				if (!NearbyDevices.Any())
				{
					StopScanning();
					ShowSensorNotFound = true;
				}
				return false;
			});

		}

		private void StopScanning()
		{
			IsScanning = false;
			_scanTimer?.Cancel();
			// Marks the picked device as pairing before the scan stops, so OnStop and OnStart
			// leave the scan alone while the flow runs.
			StartPairingIfNecessary();
			_scanSensorUseCase.Stop();
		}

		private void StartPairingIfNecessary()
		{
			if (_pairingDevice != null)
			{
				_pairingDevice.IsPairing = true;
			}
		}

		private void StopPairingIfNecessary()
		{
			if (_pairingDevice != null)
			{
				_pairingDevice.IsPairing = false;
				// Clearing the device after resetting its flag lets the next OnStart scan again.
				_pairingDevice = null;
			}
		}

		private SensorInformation GetSensorInformation()
		{
			return new SensorInformation
			{
				DeviceID = _pairingDevice.Name,
				SensorTypeKey = _pairingDevice.SensorTypeKey,
				AuthenticationID = _authenticationIdDict.ValueOrDefault(_pairingDevice.Name)
			};
		}

		private NameplateData GetBackendNameplate()
		{
			SensorResponse sensor = _sensorResponseDict.ValueOrDefault(_pairingDevice.Name);
			// Example: if profile P1 was selected but the backend stores P2 for this sensor, the
			// backend properties do not apply and null is returned, which forces a device
			// nameplate read.
			if (_selectedConfigProfile != null &&
				_selectedConfigProfile.ConfigurationProfileId != sensor?.ConfigurationProfileID)
			{
				return null;
			}

			return sensor?.AssetProperties?.Any() == true ? new NameplateData(sensor.AssetProperties) : null;
		}

		private string GetFirmwareVersion()
		{
			string firmwareVersionInCloud = _sensorResponseDict.ValueOrDefault(_pairingDevice.Name)?.FirmwareVersion;
			// The firmware version read from the device takes precedence over the backend's.
			return _nameplateResult?.Firmware ?? firmwareVersionInCloud;
		}

		#endregion
	}
}
