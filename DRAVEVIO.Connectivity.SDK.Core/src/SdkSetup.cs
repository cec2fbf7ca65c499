/*
 * Abstract Autofac setup that ConnectivityCoreSdk.Init turns into a container. CreateContainer
 * starts a fresh builder and registers the core managers as single instances. It then registers
 * the platform services supplied by the subclass and calls RegisterDependencies, so subclasses can
 * add or replace services before Build. The protected Register helpers write to the builder of the
 * current CreateContainer call, so they only work from inside RegisterDependencies.
 */
using DRAVEVIO.Connectivity.SDK.Core.Bluetooth.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Devices;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using Autofac;
using System;

namespace DRAVEVIO.Connectivity.SDK.Core
{
    public abstract class SdkSetup
    {
        private ContainerBuilder _builder;

        public IContainer CreateContainer()
        {
            _builder = new ContainerBuilder();
            RegisterAllDependencies(_builder);
            return _builder.Build();
        }

        private void RegisterAllDependencies(ContainerBuilder cb)
        {
            // DeviceManager is one shared instance behind both interfaces. Its properties are
            // autowired with circular dependencies allowed, which matters because ScannerManager
            // takes IInternalDeviceManager in its constructor.
            RegisterSingleton<IDeviceManager, IInternalDeviceManager, DeviceManager>(true);

            RegisterSingleton<IConnectionManager, ConnectionManager>();

            RegisterSingleton<IScannerManager, ScannerManager>();

            // Platform services are obtained once, here, and every resolve returns that same
            // object; the BLE manager is taken from it lazily on first request.
            var platformServices = ResolvePlatformServices();
            RegisterSingleton<IPlatformServices>(() => platformServices);
            RegisterSingleton<IBleManager>(() => platformServices.ResolveBluetoothLE());

            RegisterDependencies(cb);
        }

        internal abstract IPlatformServices ResolvePlatformServices();
        protected virtual void RegisterDependencies(ContainerBuilder cb) { }

        protected void Register<Interface, Implementor>() where Interface : class
            where Implementor : Interface
        {
            _builder.RegisterType(typeof(Implementor)).As<Interface>();
        }

        protected void RegisterSingleton<Interface, Implementor>() where Interface : class
            where Implementor : Interface
        {
            _builder.RegisterType(typeof(Implementor)).As<Interface>().SingleInstance();
        }

        protected void RegisterSingleton<Interface1, Interface2, Implementor>(bool hasCircularDependencies = false) where Interface2 : Interface1
            where Implementor : Interface1, Interface2
        {
            var registration = _builder.RegisterType(typeof(Implementor)).As<Interface1>().As<Interface2>().SingleInstance();
            if (hasCircularDependencies)
            {
                registration.PropertiesAutowired(PropertyWiringOptions.AllowCircularDependencies);
            }
        }

        protected void RegisterSingleton<T>(Func<T> instanceResolver) where T : class
        {
            _builder.Register(c => instanceResolver.Invoke()).As<T>().SingleInstance();
        }
    }
}
