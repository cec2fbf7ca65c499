/*
 * Static entry point to the SDK. Init builds an Autofac container from the given SdkSetup and
 * installs a default Logger, and the public manager properties resolve from that container on
 * every access. Until Init runs, Container throws SdkMustBeInitializedException, so Init must come
 * before any manager is used. Init also replaces the logger, so a logger passed to SetLogger
 * earlier is lost; call SetLogger after Init.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection;
using DRAVEVIO.Connectivity.SDK.Core.Contracts;
using DRAVEVIO.Connectivity.SDK.Core.Devices;
using DRAVEVIO.Connectivity.SDK.Core.Exceptions;
using DRAVEVIO.Connectivity.SDK.Core.Scanner;
using DRAVEVIO.Connectivity.SDK.Core.Utils;
using Autofac;

namespace DRAVEVIO.Connectivity.SDK.Core
{
    public class ConnectivityCoreSdk
    {
        private static IContainer _container;
        private static ILogger _logger;

        public static void Init(SdkSetup sdkSetup)
        {
            _container = sdkSetup.CreateContainer();
            _logger = new Logger();
        }

        public static void SetLogger(ILogger logger)
        {
            // A null logger is ignored, and the current one is kept.
            if (logger != null)
            {
                _logger = logger;
            }
        }

        public static IDeviceManager DeviceManager
        {
            get { return Container.Resolve<IDeviceManager>(); }
        }

        public static IConnectionManager ConnectionManager
        {
            get { return Container.Resolve<IConnectionManager>(); }
        }

        public static IScannerManager ScannerManager
        {
            get { return Container.Resolve<IScannerManager>(); }
        }

        internal static IContainer Container {
            get
            {
                if(_container == null)
                {
                    throw new SdkMustBeInitializedException();
                }
                return _container;
            }
        }

        internal static ILogger Logger
        {
            get { return _logger; }
        }

        internal static IPlatformServices PlatformServices
        {
            get { return _container.Resolve<IPlatformServices>(); }
        }
    }
}
