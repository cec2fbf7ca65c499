/*
 * Base of every view model, built on ObservableDictionary, giving access to the app's services
 * through protected properties. Each property resolves its service from DependencyManager on first
 * access and caches it in a static field, so one instance is shared by all view models of every
 * subclass. A resolution that returns null is tried again on the next access, since the ?? check
 * treats null as unresolved.
 */
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.Logic.DataModels.MvvmHelpers;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public class ViewModelBase : ObservableDictionary
    {
        /// <summary>
        /// Static, so whichever service is resolved first stays in use for the rest of the process,
        /// even if a later registration replaces it.
        /// </summary>
        private static INavigationManager _navigation;
        private static IPopupManager _popup;
        private static ISessionStore _sessionStore;
        private static ILocalStorage _localStorage;
        private static IDeviceParameters _deviceParameters;
        private static ILocalization _localization;
        private static IConnectivityManager _connectivity;
        private static ILogger _logger;
        private static IApiInvoker _apiInvoker;
        private static ISyncEngine _syncEngine;

        protected INavigationManager Navigation
        {
            // Resolves on first read and returns the cached reference afterwards; all the other
            // properties follow the same pattern.
            get { return _navigation ?? (_navigation = DependencyManager.Resolve<INavigationManager>()); }
        }

        protected IPopupManager Popup
        {
            get { return _popup ?? (_popup = DependencyManager.Resolve<IPopupManager>()); }
        }

        protected IApiInvoker ApiInvoker
        {
            get { return _apiInvoker ?? (_apiInvoker = DependencyManager.Resolve<IApiInvoker>()); }
        }

        protected ILocalStorage LocalStorage
        {
            get { return _localStorage ?? (_localStorage = DependencyManager.Resolve<ILocalStorage>()); }
        }

        protected ISessionStore SessionStore
        {
            get { return _sessionStore ?? (_sessionStore = DependencyManager.Resolve<ISessionStore>()); }
        }

        protected IDeviceParameters DeviceParameters
        {
            get { return _deviceParameters ?? (_deviceParameters = DependencyManager.Resolve<IDeviceParameters>()); }
        }

        protected ILocalization Localization
        {
            get { return _localization ?? (_localization = DependencyManager.Resolve<ILocalization>()); }
        }

        protected ISyncEngine SyncEngine
        {
            get { return _syncEngine ?? (_syncEngine = DependencyManager.Resolve<ISyncEngine>()); }
        }

        protected IConnectivityManager Connectivity
        {
            get { return _connectivity ?? (_connectivity = DependencyManager.Resolve<IConnectivityManager>()); }
        }

        protected ILogger Logger
        {
            get { return _logger ?? (_logger = DependencyManager.Resolve<ILogger>()); }
        }
    }
}
