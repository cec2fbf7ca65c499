using System;
using DRAVEVIO.SmartSensor.Logic.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.Domain.UseCases;
using DRAVEVIO.SmartSensor.Logic.LocalDb;
using DRAVEVIO.SmartSensor.Logic.ViewModels;
using DRAVEVIO.SmartSensor.Logic.ViewModels.Base;

namespace DRAVEVIO.SmartSensor.Logic
{
    /// <summary>
    /// Application-wide logic singleton that wires dependencies and forwards platform lifecycle
    /// events (create, resume, sleep, save, crash).
    /// </summary>
    public class AppLogic : ViewModelBase
    {
        #region Private Fields
        private static AppLogic _current;
        private bool _isLaunchedByNotification;
        private readonly CheckTimeUseCase _checkTimeUseCase;
        #endregion

        #region Constructor
        /// <summary>
        /// DependencyManager must be initialized before the use case is resolved, since the resolve
        /// pulls ApiInvoker, Navigation, Popup and Localization from the base view model.
        /// </summary>
        private AppLogic()
        {
            DependencyManager.Initialize();
            _checkTimeUseCase = CheckTimeUseCase.Resolve(ApiInvoker, Navigation, Popup, Localization);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The current Logic instance
        /// </summary>
        public static AppLogic Current
        {
            // Lazily created on first access; the check-then-assign is not locked, so first access
            // is expected from a single thread.
            get { return _current ?? (_current = new AppLogic()); }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Must run before OnCreate, because OnCreate passes this flag to the splash page
        /// parameters.
        /// </summary>
        public void OnConstruct(bool isLaunchedByNotification)
        {
            _isLaunchedByNotification = isLaunchedByNotification;
            // A new app starts on its splash page, which hands over again.
            IsSplashHandedOver = false;
        }

        public void OnCreate()
        {
            // The database is initialized before the sync engine starts, which is not awaited and
            // continues in the background.
            DatabaseHelper.InitializeDatabase();
            
            DependencyManager.Resolve<ISyncEngine>().InitializeAsync();
            Navigation.SetMainPage<ISplashLoadingPage>(new SplashLoadingViewModel.Parameters { IsLaunchedByNotification = _isLaunchedByNotification });

            // Reads the stored preferred language each time the app is created; the stored value
            // may be absent on first run.
            Localization.ChangeLanguage(LocalStorage.GetData<string>("PreferredLanguage"));
            // The cast yields null if Logger does not implement the connectivity SDK's ILogger
            // interface.
            DRAVEVIO.Connectivity.SDK.Core.ConnectivityCoreSdk.SetLogger(Logger as DRAVEVIO.Connectivity.SDK.Core.Contracts.ILogger);
            IsCreated = true;
        }

        public void OnStart()
        {
            // Handle when your app starts
        }

        public void OnResume()
        {
            // Handle when your app resumes
            _checkTimeUseCase.ExecuteAsync();
        }

        public void OnSleep()
        {
            // Handle when your app sleeps
            _checkTimeUseCase.Stop();
        }

        /// <summary>
        /// Blocks until logs are written, so they are saved before the process may be suspended or
        /// terminated.
        /// </summary>
        public void OnSaveData()
        {
            AsyncUtils.RunSync(() =>
            {
                return Logger.SaveLogsAsync();
            });
        }

        /// <summary>
        /// Logs the exception text and then saves synchronously, so the crash entry reaches storage
        /// before the process ends.
        /// </summary>
        public void OnCrash(Exception ex)
        {
            AsyncUtils.RunSync(() =>
            {
                Logger.Log(ex.ToString(), LogLevel.Error);
                return Logger.SaveLogsAsync();
            });
        }

        public bool IsCreated { get; private set; }

        /// <summary>
        /// Set once the splash page has made the asset list the root page. A notification that
        /// opens a page waits for it, so that page goes on top of the list and is not replaced by it.
        /// </summary>
        public bool IsSplashHandedOver { get; internal set; }

        #endregion
    }
}
