/*
 * Builds one Autofac container that the rest of the logic reaches through static calls. Initialize
 * must run before any Resolve, ResolveKeyed or IsSupported call, because all three read the shared
 * _container field. Shared services are registered without a key. Each sensor family's utilities
 * and jobs are registered under its own SensorTypeKey. Callers ask for a contract such as
 * IMenuBuilder or an ISdkJob together with the key of the connected sensor, and the container
 * returns that family's implementation. Families register different subsets, so IsSupported
 * returning false, or ResolveKeyed returning null, tells the caller that an operation is absent
 * for that family.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Jobs;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils;
using DRAVEVIO.SmartSensor.Logic.Network;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;
using DRAVEVIO.SmartSensor.Logic.Sync;
using DRAVEVIO.SmartSensor.Logic.Utils;

using Autofac;

using Xamarin.Forms;

using NameplateModelBuilderSmartSensor = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils.NameplateModelBuilderSmartSensor;
using SmartSensorUtils = DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils.SmartSensorUtils;

namespace DRAVEVIO.SmartSensor.Logic.Configurations
{
    /// <summary>
    ///  Dependency manager for IoC 
    /// </summary>
    public static class DependencyManager
    {
        /// <summary>
        /// The dependency resolver
        /// </summary>
        private static IContainer _container;

        /// <summary>
        /// Initializes the dependency Injection
        /// </summary>
        public static void Initialize()
        {
            // A new builder is made on every call, so a second Initialize builds a new container
            // and replaces _container. Singletons created by the earlier container are then no
            // longer the ones handed out.
            var builder = new ContainerBuilder();
            // Common services are registered without a key, so they come from Resolve. Every
            // family method below registers keyed services, which only ResolveKeyed and
            // IsSupported can see.
            RegisterCommonDependencies(builder);
            // Each family method uses its own key, so their order does not change what a key
            // resolves to. Order would only matter if two calls registered the same contract under
            // the same key, where Autofac's default is that the later registration wins.
            RegisterSmartSensorDependencies(builder);
            RegisterPumpSensorDependencies(builder);
            RegisterEdwinDependencies(builder);
            RegisterAmbientDependencies(builder);
            RegisterEcmDriveDependencies(builder);
            // The shared CoMo registrations are reached only through this call and the next one,
            // each passing its own CoMo key.
            RegisterCoMoMotorDependencies(builder);
            RegisterCoMoPumpDependencies(builder);
            // Build fixes the set of registrations, so anything added to the builder afterwards
            // would not reach this container. The field is assigned only once Build has returned.
            _container = builder.Build();
        }

        /// <summary>
        /// Resolves a service from the dependency container
        /// </summary>
        /// <typeparam name="T">Service type</typeparam>
        /// <returns>Service instance if any, otherwise throws</returns>
        public static T Resolve<T>()
        {           
            // Only unkeyed registrations are reachable here. Asking for IMenuBuilder fails even
            // though it is registered, because it exists only under a key, and an unregistered
            // type makes Autofac throw rather than return null.
            return _container.Resolve<T>();
        }

        /// <summary>
        /// Resolves a keyed service from the dependency container
        /// </summary>
        /// <typeparam name="T">Service type</typeparam>
        /// <param name="sensorTypeKey">key to retrieve instance of the registered type</param>
        /// <returns>Service instance</returns>
        public static T ResolveKeyed<T>(SensorTypeKey sensorTypeKey)
        {
            object resultService;
            // TryResolveKeyed does not throw when nothing is registered for the key. It returns
            // false and leaves resultService null, and that boolean is discarded here.
            _container.TryResolveKeyed(sensorTypeKey, typeof(T),out resultService);
            
            // When resultService is null, the cast yields null for the interface types requested
            // here, so callers must check the result. For example, asking for the ChangeAssetType
            // job with the SmartSensor key returns null, because only the two CoMo keys register
            // it.
            return (T)resultService;
        }

        /// <summary>
        /// Checks if the given service is registered for given sensor type.
        /// </summary>
        /// <typeparam name="T">Service type</typeparam>
        /// <param name="sensorTypeKey">Given sensor type</param>
        /// <returns>True if registered, otherwise - false.</returns>
        public static bool IsSupported<T>(SensorTypeKey sensorTypeKey)
        {
            // Only the registration is checked and no instance is built. This makes it a cheap way
            // to decide whether a family-specific feature can be offered before calling
            // ResolveKeyed.
            return _container.IsRegisteredWithKey<T>(sensorTypeKey);
        }

        /// <summary>
        /// Register common dependencies between sensor types
        /// </summary>
        /// <param name="builder">ContainerBuilder</param>
        private static void RegisterCommonDependencies(ContainerBuilder builder)
        {
            // Common
            builder.RegisterType<ApiInvoker>().As<IApiInvoker>().SingleInstance();
            // SingleInstance gives one SessionStore per container, so every component that depends
            // on ISessionStore shares the same object and its state.
            builder.RegisterType<SessionStore>().As<ISessionStore>().SingleInstance();
            // The sync engine is likewise created once per container and shared by every component
            // that resolves ISyncEngine.
            builder.RegisterType<SyncEngine>().As<ISyncEngine>().SingleInstance();
            // Platform services come from the Xamarin.Forms DependencyService. The lambda runs
            // when the service is first resolved, not during Initialize, and SingleInstance caches
            // its result for later resolves. The registered service type is the lambda's return
            // type, here ILocalization.
            builder.Register(p => DependencyService.Get<ILocalization>()).SingleInstance();
            builder.Register(p => DependencyService.Get<IPopupManager>()).SingleInstance();
            builder.Register(p => DependencyService.Get<ILocalStorage>()).SingleInstance();
            builder.Register(p => DependencyService.Get<IDeviceParameters>()).SingleInstance();
            builder.Register(p => DependencyService.Get<IRemoteNotification>()).SingleInstance();
            builder.Register(p => DependencyService.Get<INavigationManager>()).SingleInstance();
            builder.Register(p => DependencyService.Get<IConnectivityManager>()).SingleInstance();
            // The logger uses the same deferred lookup, so the platform implementation must be
            // available with DependencyService by the time any component that takes ILogger is
            // first built.
            builder.Register(p => DependencyService.Get<ILogger>()).SingleInstance();
        }

        /// <summary>
        /// Registers SmartSensor dependencies
        /// </summary>
        /// <param name="builder">ContainerBuilder</param>
        private static void RegisterSmartSensorDependencies(ContainerBuilder builder)
        {
            // Each family method declares its own local key, so a registration line moved between
            // methods picks up the destination family's key automatically.
            var sensorTypeKey = SensorTypeKey.SmartSensor;

            // Utils
            builder.RegisterType<EventTranslatorSmartSensor>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils.IEventTranslator>(sensorTypeKey);
            // Keyed registrations without SingleInstance use Autofac's default per-dependency
            // lifetime. Each ResolveKeyed of this builder, the validator, the menu builder and the
            // other utilities here therefore creates a new object.
            builder.RegisterType<NameplateModelBuilderSmartSensor>().Keyed<INameplateModelBuilder>(sensorTypeKey);
            builder.RegisterType<NameplateValidatorSmartSensor>().Keyed<INameplateValidator>(sensorTypeKey);
            builder.RegisterType<MenuBuilderSmartSensor>().Keyed<IMenuBuilder>(sensorTypeKey);
            builder.RegisterType<FirmwarePropertiesSmartSensor>().Keyed<IFirmwareProperties>(sensorTypeKey);  
            builder.RegisterType<ConnectionImprovementConfigSmartSensor>().Keyed<IConnectionImprovementConfig>(sensorTypeKey);
            // SmartSensor and Edwin are the only families that register ISensorUtils, so
            // ResolveKeyed for it returns null under the other keys.
            builder.RegisterType<SmartSensorUtils>().Keyed<ISensorUtils>(sensorTypeKey);
            // Unlike the keyed lines, the config mapper is registered without a key under a closed
            // generic contract, and the type argument SmartSensorTagConfig selects the family. It
            // is obtained with Resolve, and ResolveKeyed or IsSupported with any key will not find
            // it.
            builder.RegisterType<SensorConfigMapperSmartSensor>().As<ISensorConfigMapper<SmartSensorTagConfig>>();
            // The calibrated data mapper follows the same unkeyed closed-generic scheme. It is the
            // only calibrated data mapper in this container.
            builder.RegisterType<SensorCalibratedDataMapperSmartSensor>().As<ISensorCalibratedDataMapper<SmartSensorCalibratedData>>();

            // Jobs
            builder.RegisterType<LoadMeasurementsSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(sensorTypeKey)
                .SingleInstance();
            // The measurement loading job registered just above is the only SmartSensor job kept
            // as a single instance, so all callers in this container share it. The nameplate job
            // here and the remaining jobs are created anew on each resolve.
            builder.RegisterType<ReadNameplateSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(sensorTypeKey);
            // Every job contract is an interface named ISdkJob in its own namespace. The full name
            // chooses the operation, and the key chooses the family.
            builder.RegisterType<WriteNameplateSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(sensorTypeKey);
            builder.RegisterType<WriteFirmwareSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware.ISdkJob>(sensorTypeKey);
            builder.RegisterType<ShockDetectionSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ShockDetection.ISdkJob>(sensorTypeKey);
            builder.RegisterType<FactoryResetSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.FactoryReset.ISdkJob>(sensorTypeKey);
            builder.RegisterType<PowerSavingSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.PowerSaving.ISdkJob>(sensorTypeKey);
            builder.RegisterType<ReadConfigSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig.ISdkJob>(sensorTypeKey);
            builder.RegisterType<WriteConfigSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.ISdkJob>(sensorTypeKey);
            builder.RegisterType<AuthenticateSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate.ISdkJob>(sensorTypeKey);
            // The calibrated data write and read jobs are registered only for SmartSensor, so
            // every other key gets null for them.
            builder.RegisterType<WriteCalibratedDataSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteCalibratedData.ISdkJob>(sensorTypeKey);
            builder.RegisterType<ReadCalibratedDataSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadCalibratedData.ISdkJob>(sensorTypeKey);
            builder.RegisterType<ChangePasswordSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangePassword.ISdkJob>(sensorTypeKey);
            builder.RegisterType<SelfTestSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest.ISdkJob>(sensorTypeKey);
            builder.RegisterType<RetrieveRawDataSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData.ISdkJob>(sensorTypeKey);
            builder.RegisterType<ReadFirmwareVersionSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ISdkJob>(sensorTypeKey);
            // On-demand measurement loading is SmartSensor only. It has no SingleInstance, so,
            // unlike the regular measurement job, each resolve gives a separate job object.
            builder.RegisterType<LoadOnDemandMeasurementsSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadOnDemandMeasurement.ISdkJob>(sensorTypeKey);
            // Set synchronization is registered for SmartSensor and Pump only.
            builder.RegisterType<SetSynchronizationSmartSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SetSynchronization.ISdkJob>(sensorTypeKey);
        }

        /// <summary>
        /// Registers PumpSensor dependencies
        /// </summary>
        /// <param name="builder">ContainerBuilder</param>
        private static void RegisterPumpSensorDependencies(ContainerBuilder builder)
        {
            // Pump covers most SmartSensor operations but registers no ISensorUtils, no calibrated
            // data jobs and no on-demand measurement job, so those resolve to null under this key.
            var sensorTypeKey = SensorTypeKey.Pump;

            // Utils
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils.EventTranslatorPumpSensor>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils.IEventTranslator>(sensorTypeKey);
            // Pump types are written with full namespaces because only the SmartSensor domain
            // namespaces are imported at the top.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils.NameplateModelBuilderPumpSensor>().Keyed<INameplateModelBuilder>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils.NameplateValidatorPumpSensor>().Keyed<INameplateValidator>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils.MenuBuilderPumpSensor>().Keyed<IMenuBuilder>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils.FirmwarePropertiesPumpSensor>().Keyed<IFirmwareProperties>(sensorTypeKey);
            // This reuses the SmartSensor implementation type under the Pump key. It is a separate
            // registration, so instances for the two keys are created independently.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils.ConnectionImprovementConfigSmartSensor>().Keyed<IConnectionImprovementConfig>(sensorTypeKey);

            // Jobs
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.LoadMeasurementsPumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(sensorTypeKey)
                .SingleInstance();
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.ReadNameplatePumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.WriteNameplatePumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.WriteFirmwarePumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.ShockDetectionPumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ShockDetection.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.FactoryResetPumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.FactoryReset.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.PowerSavingPumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.PowerSaving.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.ReadConfigPumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.WriteConfigPumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.AuthenticatePumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.SelfTestPumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.ChangePasswordPumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangePassword.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.RetrieveRawDataPumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.ReadFirmwareVersionPumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ISdkJob>(sensorTypeKey);
            // As with SmartSensor, only the measurement loading job is shared; every other pump
            // job is built per resolve.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Jobs.SetSynchronizationPumpSensorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SetSynchronization.ISdkJob>(sensorTypeKey);
        }

        /// <summary>
        /// Registers Edwin dependencies
        /// </summary>
        /// <param name="builder">ContainerBuilder</param>
        private static void RegisterEdwinDependencies(ContainerBuilder builder)
        {
            // Edwin registers no connection improvement config and no shock detection, power
            // saving or set synchronization jobs, so IsSupported returns false for those under
            // this key. It does add a write time job that no other family has.
            var sensorTypeKey = SensorTypeKey.Edwin;

            // Utils
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils.EventTranslatorEdwin>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils.IEventTranslator>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils.NameplateModelBuilderEdwin>().Keyed<INameplateModelBuilder>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils.NameplateValidatorEdwin>().Keyed<INameplateValidator>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils.MenuBuilderEdwin>().Keyed<IMenuBuilder>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils.FirmwarePropertiesEdwinSensor>().Keyed<IFirmwareProperties>(sensorTypeKey);
            // Edwin's settings mapper uses the unkeyed closed-generic pattern with EdwinSettings
            // as the type argument, so it sits beside the SmartSensor mapper without clashing.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils.SensorConfigMapperEdwin>().As<ISensorConfigMapper<DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models.EdwinSettings>>();
            // The same ISensorUtils contract is registered under the Edwin key, so lookups by key
            // keep the two families' utilities apart.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils.EdwinUtils>().Keyed<ISensorUtils>(sensorTypeKey);

            // Jobs
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs.LoadMeasurementsEdwinJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(sensorTypeKey)
                .SingleInstance();
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs.ReadNameplateEdwinJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs.WriteNameplateEdwinJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs.AuthenticateEdwinJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs.WriteFirmwareEdwinJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteFirmware.ISdkJob>(sensorTypeKey);
            // WriteTime is registered only for the Edwin key. For any other family, ResolveKeyed
            // returns null for this job.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs.WriteTimeEdwinJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteTime.ISdkJob>(sensorTypeKey);
            // Edwin fills the shared SelfTest contract with ReadSelfTestEdwinJob. Lookup goes by
            // contract and key only, so the differing type name does not affect callers.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs.ReadSelfTestEdwinJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.SelfTest.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs.ChangePasswordEdwinJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangePassword.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs.RetrieveRawDataEdwinJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.RetrieveRawData.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs.ReadFirmwareVersionEdwinJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs.ReadConfigEdwinJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs.WriteConfigEdwinJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.ISdkJob>(sensorTypeKey);
            // Order inside a family does not matter, because every line here registers a different
            // contract.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Jobs.FactoryResetEdwinJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.FactoryReset.ISdkJob>(sensorTypeKey);
        }

        /// <summary>
        /// Registers the ambient dependencies.
        /// </summary>
        /// <param name="builder">The builder.</param>
        private static void RegisterAmbientDependencies(ContainerBuilder builder)
        {
            // Ambient registers only a menu builder and a measurement loading job. ResolveKeyed
            // returns null for every other contract under this key, including the event translator
            // and the nameplate services.
            var sensorTypeKey = SensorTypeKey.Ambient;

            // This menu builder is SingleInstance, so every resolve from this container returns
            // the same object. That differs from the SmartSensor, Pump, Edwin and EcmDrive menu
            // builders.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Ambient.Utils.MenuBuilderAmbient>().Keyed<IMenuBuilder>(sensorTypeKey).SingleInstance();
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Ambient.Jobs.LoadMeasurementsAmbientJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(sensorTypeKey).SingleInstance();
        }

        /// <summary>
        /// Registers the EcmDrive dependencies.
        /// </summary>
        /// <param name="builder">The builder.</param>
        private static void RegisterEcmDriveDependencies(ContainerBuilder builder)
        {
            // EcmDrive can read a nameplate and authenticate. It registers no write nameplate job,
            // no nameplate model builder or validator and no firmware jobs, so those lookups
            // return null for this key.
            var sensorTypeKey = SensorTypeKey.EcmDrive;

            // This menu builder has no SingleInstance, so each resolve builds a new one.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Utils.MenuBuilderEcmDrive>().Keyed<IMenuBuilder>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Utils.EventTranslatorEcmDrive>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils.IEventTranslator>(sensorTypeKey);
            // As in the other families, the measurement loading job is the shared single instance
            // for this key.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Jobs.LoadMeasurementsEcmDriveJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(sensorTypeKey)
                .SingleInstance();
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Jobs.ReadNameplateEcmDriveJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.EcmDrive.Jobs.AuthenticateEcmDriveJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.Authenticate.ISdkJob>(sensorTypeKey);
        }

        /// <summary>
        /// Registers the co mo base dependencies.
        /// </summary>
        /// <param name="builder">The builder.</param>
        /// <param name="key">The sensor type key.</param>
        private static void RegisterCoMoBaseDependencies(ContainerBuilder builder, SensorTypeKey key)
        {
            // This method runs once per CoMo key, so each call adds its own set of registrations.
            // The same job types serve both keys but are instantiated independently for each.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs.ReadConfigCoMoJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadConfig.ISdkJob>(key);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs.WriteConfigCoMoJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteConfig.ISdkJob>(key);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs.ReadFirmwareVersionCoMoJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadFirmwareVersion.ISdkJob>(key);
            // The change asset type job is registered only through this method, so only CoMoMotor
            // and CoMoPump support it.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Jobs.ChangeAssetTypeCoMoJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ChangeAssetType.ISdkJob>(key);
            // One event translator type serves both CoMo keys, each through its own keyed
            // registration.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Base.Utils.EventTranslatorCoMo>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils.IEventTranslator>(key);
        }

        /// <summary>
        /// Registers the co mo motor dependencies.
        /// </summary>
        /// <param name="builder">The builder.</param>
        private static void RegisterCoMoMotorDependencies(ContainerBuilder builder)
        {
            var sensorTypeKey = SensorTypeKey.CoMoMotor;

            // The shared CoMo jobs are registered first. The motor lines below use different
            // contracts, so nothing replaces them. Registering one of the base contracts again
            // here would make the later registration win for this key.
            RegisterCoMoBaseDependencies(builder, sensorTypeKey);

            // The motor menu builder is a single instance shared by every resolve in this
            // container.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.MenuBuilderCoMoMotor>().Keyed<IMenuBuilder>(sensorTypeKey).SingleInstance();
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Utils.NameplateModelBuilderCoMoMotor>().Keyed<INameplateModelBuilder>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Utils.NameplateValidatorCoMoMotor>().Keyed<INameplateValidator>(sensorTypeKey);
            // The motor measurement job is shared too, while the nameplate read and write jobs
            // below are created per resolve.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs.LoadMeasurementsCoMoMotorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(sensorTypeKey).SingleInstance();
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs.ReadNameplateCoMoMotorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Jobs.WriteNameplateCoMoMotorJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(sensorTypeKey);
        }

        /// <summary>
        /// Registers the co mo pump dependencies.
        /// </summary>
        /// <param name="builder">The builder.</param>
        private static void RegisterCoMoPumpDependencies(ContainerBuilder builder)
        {
            var sensorTypeKey = SensorTypeKey.CoMoPump;

            // This registers the same base set as the motor under the pump key. The CoMo config,
            // firmware version, asset type and event translator services therefore resolve for
            // both CoMo keys.
            RegisterCoMoBaseDependencies(builder, sensorTypeKey);

            // This mirrors the motor layout with pump types: the menu builder and the measurement
            // job are shared, and the nameplate builder, validator and jobs are created per
            // resolve.
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils.MenuBuilderCoMoPump>().Keyed<IMenuBuilder>(sensorTypeKey).SingleInstance();
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils.NameplateModelBuilderCoMoPump>().Keyed<INameplateModelBuilder>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils.NameplateValidatorCoMoPump>().Keyed<INameplateValidator>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs.LoadMeasurementsCoMoPumpJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.LoadMeasurements.ISdkJob>(sensorTypeKey).SingleInstance();
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs.ReadNameplateCoMoPumpJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.ReadNameplate.ISdkJob>(sensorTypeKey);
            builder.RegisterType<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Jobs.WriteNameplateCoMoPumpJob>().Keyed<DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Jobs.WriteNameplate.ISdkJob>(sensorTypeKey);
        }
    }
}
