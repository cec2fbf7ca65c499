/*
 * Base class for page view models: each lifecycle hook writes a debug log entry under the concrete
 * page's type name. OnCreate and OnStart check that a session exists when authentication is
 * required, and between OnStart and OnStop the page listens for session changes. A missing session
 * shows a session-expired popup whose callback calls OnSessionInvalid, which by default makes the
 * login page the navigation root. The connectivity callbacks are empty hooks for subclasses to
 * override.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Helpers;
using DRAVEVIO.SmartSensor.Logic.Contracts.Views;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Helpers;
using System.Windows.Input;
using DRAVEVIO.SmartSensor.Logic.Contracts.ViewModels;
using DRAVEVIO.SmartSensor.Logic.Network.Contracts;

namespace DRAVEVIO.SmartSensor.Logic.ViewModels.Base
{
    public class PageBaseViewModel : ViewModelBase, IPageViewModel, IConnectivityCallback
    {
        protected bool IsPageActive { get; private set; }

        /// <summary>
        /// Subclasses set this to false in their constructor to skip every session check and popup.
        /// </summary>
        protected bool IsAuthenticationRequired { get; set; } = true;

        public PageBaseViewModel()
        {
            Commands = new XamlSafeDictionary<string, ICommand>();
        }

        public virtual void OnCreate(object navigationData)
        {
            // The type name passes through Logger's file-path trimming unchanged, so entries name
            // the concrete subclass.
            Logger.Log("Page OnCreate", LogLevel.Debug, GetType().Name, nameof(OnCreate));
            CheckSessionValid();
        }

        public virtual void OnStart()
        {
            Logger.Log("Page OnStart", LogLevel.Debug, GetType().Name, nameof(OnStart));
            CheckSessionValid();
            IsPageActive = true;
            // Each OnStart adds one handler and each OnStop removes one, so the two calls must
            // stay paired to avoid duplicate popups.
            SessionStore.OnSessionChanged += OnSessionChanged;
        }

        public virtual void OnResume()
        {
            Logger.Log("Page OnResume", LogLevel.Debug, GetType().Name, nameof(OnResume));
        }

        public virtual void OnPause()
        {
            Logger.Log("Page OnPause", LogLevel.Debug, GetType().Name, nameof(OnPause));
        }

        public virtual void OnStop()
        {
            Logger.Log("Page OnStop", LogLevel.Debug, GetType().Name, nameof(OnStop));
            IsPageActive = false;
            SessionStore.OnSessionChanged -= OnSessionChanged;
        }

        public virtual void OnDestroy()
        {
            Logger.Log("Page OnDestroy", LogLevel.Debug, GetType().Name, nameof(OnDestroy));
        }

        public virtual async void OnBackRequested()
        {
            Logger.Log("Page OnBackRequested", LogLevel.Debug, GetType().Name, nameof(OnBackRequested));
            await Navigation.GoBackAsync();
        }

        public virtual void OnAppUpdateRequired()
        {

        }

        public virtual void OnNetworkUnavailable()
        {

        }

        public virtual void OnServiceUnavailable()
        {

        }

        public virtual async void OnSessionInvalid()
        {
            await Navigation.GoPageAsRootAsync<ILoginPage>();
        }

        /// <summary>
        /// Reuses the session-change handler with null so a missing session shows the same popup as
        /// an expired one.
        /// </summary>
        private void CheckSessionValid()
        {
            if (IsAuthenticationRequired && SessionStore.AuthSession == null)
            {
                OnSessionChanged(null);
            }
        }

        private async void OnSessionChanged(LoginResponse session)
        {
            if (IsAuthenticationRequired && session == null) 
            {
                // When the popup is closed, OnSessionInvalid runs, which subclasses may override.
                await Popup.ShowMessageAsync(Localization.GetString("SessionExpired_Title"), Localization.GetString("SessionExpired_Message"), null, null, r => { OnSessionInvalid(); }, false);
            }
        }

        /// <summary>
        /// Created empty in the constructor; subclasses add their commands to it by string key.
        /// </summary>
        public IXamlSafeDictionary<ICommand> Commands { get; private set; }
    }
}
