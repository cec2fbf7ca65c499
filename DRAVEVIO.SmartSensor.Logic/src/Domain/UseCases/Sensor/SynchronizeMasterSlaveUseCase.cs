/*
 * Turns on speed synchronization for a master asset and a slave asset, one after the other. It
 * builds a four-step Flow: set synchronization on the master, store the returned feature on the
 * master, then the same two steps for the slave. Each step starts an inner use case, and that use
 * case's callback calls Next or Fail on the flow. _synchronizationFeature carries the feature from
 * a set-synchronization step to the feature step after it. ExecuteAsync returns at once, and the
 * outcome arrives only through the caller's callback.
 */
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.Domain.Core;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sdk;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Network.Error;
using DRAVEVIO.SmartSensor.Logic.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.UseCases.Sensor
{
	public class SynchronizeMasterSlaveUseCase : IUseCase<SynchronizeMasterSlaveUseCase.Parameter, SynchronizeMasterSlaveUseCase.ICallback>,
		SetSynchronizationUseCase.ICallback,
		AddFeatureUseCase.ICallback
	{
		private readonly IApiInvoker _apiInvoker;
		private readonly SetSynchronizationUseCase _setSynchronizationUseCase;
		private readonly AddFeatureUseCase _addFeatureUseCase;
		private Flow _synchronizationFlow;
		private Parameter _parameters;
		private ICallback _callback;
		/// <summary>
		/// Written by the set-synchronization success callback and read by the feature steps'
		/// conditions and calls.
		/// </summary>
		private SensorFeatureRequest _synchronizationFeature;
		
		public SynchronizeMasterSlaveUseCase(IApiInvoker apiInvoker, ILocalization localization)
		{
			_apiInvoker = apiInvoker;
			_setSynchronizationUseCase = new SetSynchronizationUseCase(apiInvoker, localization);
			_addFeatureUseCase = new AddFeatureUseCase(apiInvoker);
		}

		public Task ExecuteAsync(Parameter parameters, ICallback callback = null)
		{
			_parameters = parameters;
			_callback = callback;
			_synchronizationFlow = SynchronizationFlow();
			// The fail reason is passed as an object and cast to string with as, so a reason of
			// another type reaches the caller as null.
			_synchronizationFlow.Start(
				() => _callback?.OnSyncMasterSlaveSuccess(), 
				failReason => _callback?.OnSyncMasterSlaveFail(failReason as string)
			);
			return Task.FromResult(true);
		}

		/// <summary>
		/// Only the set-synchronization use case is stopped; a feature update already under way is
		/// not.
		/// </summary>
		public void Stop()
		{
			_setSynchronizationUseCase.Stop();
		}
		
		 /// <summary>
		 /// The conditions are delegates, so they read the parameters and _synchronizationFeature
		 /// when the flow calls them. A missing asset skips both of its steps, and a null feature
		 /// skips only the feature step.
		 /// </summary>
		 private Flow SynchronizationFlow()
		{
			return Flow.CreateFlow(
				FlowTask.New(SetSyncForMasterAsset).ExecuteIf(IsSyncMasterNeeded),
				FlowTask.New(UpdateMasterSensorFeatures).ExecuteIf(() => IsSyncMasterNeeded() && _synchronizationFeature != null),
				FlowTask.New(SetSyncForSlaveAsset).ExecuteIf(IsSyncSlaveNeeded),
				FlowTask.New(UpdateSlaveSensorFeatures).ExecuteIf(() => IsSyncSlaveNeeded() && _synchronizationFeature != null)
			);
		}

		private bool IsSyncMasterNeeded()
		{
			return _parameters.MasterAsset != null;
		}

		private bool IsSyncSlaveNeeded()
		{
			return _parameters.SlaveAsset != null;
		}

		private async void SetSyncForMasterAsset()
		{
			await _setSynchronizationUseCase.ExecuteAsync(new SetSynchronizationUseCase.Parameter
			{
				Enable = true,
				Asset = _parameters.MasterAsset,
				ShowErrorMessages = false
			}, this);
		}

		/// <summary>
		/// MasterAsset must be set whenever SlaveAsset is, because its DeviceID is read here. The
		/// MAC is the value of the first property whose name equals "MAC" (case-sensitive), or null
		/// if there is no sensor, no properties or no match.
		/// </summary>
		private async void SetSyncForSlaveAsset()
		{
			await _setSynchronizationUseCase.ExecuteAsync(new SetSynchronizationUseCase.Parameter
			{
				Enable = true,
				Asset = _parameters.SlaveAsset,
				ShowErrorMessages = false,
				MasterSensorIdentifier = _parameters.MasterAsset.DeviceID,
				MasterSensorMAC = _parameters.MasterAsset.Sensor?.Properties
				                      ?.FirstOrDefault(p => p.PropertyName.Equals("MAC"))?.PropertyValue
			}, this);
		}

		private async void UpdateMasterSensorFeatures()
		{
			await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
			{
				Asset = _parameters.MasterAsset,
				Feature = _synchronizationFeature
			}, this);
			// Cleared after the add-feature call; the slave feature step's condition checks this
			// field for null.
			_synchronizationFeature = null;
		}

		private async void UpdateSlaveSensorFeatures()
		{
			await _addFeatureUseCase.ExecuteAsync(new AddFeatureUseCase.Parameters
			{
				Asset = _parameters.SlaveAsset,
				Feature = _synchronizationFeature
			}, this);
			_synchronizationFeature = null;
		}

		/// <summary>
		/// The feature is stored before Next is called, so the following feature step's condition
		/// can see it.
		/// </summary>
		void SetSynchronizationUseCase.ICallback.OnSetSynchronizationSuccess(SensorFeatureRequest speedSyncFeature)
		{
			_synchronizationFeature = speedSyncFeature;
			_synchronizationFlow.Next();
		}

		void SetSynchronizationUseCase.ICallback.OnSetSynchronizationFail(string message)
		{
			_synchronizationFlow.Fail(message);
		}

		void AddFeatureUseCase.ICallback.OnAddSensorFeatureSuccess(System.Collections.Generic.List<SensorFeatureValueRequest> features)
		{
			_synchronizationFlow.Next();
		}

		void AddFeatureUseCase.ICallback.OnAddSensorFeatureError(ApiError error)
		{
			_synchronizationFlow.Fail(error.Message);
		}

		public class Parameter
		{
			public AssetExtendedResponse MasterAsset { get; set; }
			public AssetExtendedResponse SlaveAsset { get; set; }
		}

		public interface ICallback
		{
			void OnSyncMasterSlaveSuccess();
			void OnSyncMasterSlaveFail(string message);
		}
	}
}
