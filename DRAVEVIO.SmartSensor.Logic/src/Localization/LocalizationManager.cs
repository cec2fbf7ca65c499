/*
 * Supplies localized strings from embedded resource sets named AppResources-<language>, with
 * English as the fallback, and registers itself as the Xamarin.Forms DependencyService
 * implementation. The constructor uses the PreferredLanguage value from local storage if
 * Configuration.SupportedLanguages lists it, and English otherwise. GetString looks in the current
 * resources first and then in the English ones. ChangeLanguage replaces only the current resource
 * manager, so the English fallback stays fixed.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Configurations;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using Xamarin.Forms;

[assembly: Dependency(typeof(DRAVEVIO.SmartSensor.Logic.Localization.LocalizationManager))]

namespace DRAVEVIO.SmartSensor.Logic.Localization
{
    public class LocalizationManager : ILocalization
    {
        private const string ResourceFileName = "DRAVEVIO.SmartSensor.Logic.Localization.AppResources";
        private const string AboutUsFileName = "DRAVEVIO.SmartSensor.Logic.Localization.EULA.AboutUS.html";

        private ResourceManager _currentResourceManager;
        private readonly ResourceManager _defaultResourceManager;
        /// <summary>
        /// Stays null when the stored preference is unsupported, so if "en" is supported, a later
        /// ChangeLanguage("en") still rebuilds the English manager.
        /// </summary>
        private string _currentLanguage;

        public LocalizationManager()
        {
            var assembly = GetType().GetTypeInfo().Assembly;

            var currentResourceFile = GetCurrentResourceFileName();
            _currentResourceManager = new ResourceManager(currentResourceFile, assembly);

            var defaultResourceFile = GetDefaultResourceFileName();
            // When the preferred language is already English, the same instance is reused instead
            // of creating a second manager for the same base name.
            _defaultResourceManager = defaultResourceFile == currentResourceFile ? _currentResourceManager : new ResourceManager(defaultResourceFile, assembly);            
        }

        #region [ ILocalization ]
        public string GetString(string key)
        {
            if (key == null)
            {
                return null;
            }
            // A key missing from the current language, for example from AppResources-de, is looked
            // up in AppResources-en; if it is missing there too, the result is null.
            return _currentResourceManager.GetString(key) ?? _defaultResourceManager.GetString(key);
        }

        public string GetUserAgreementText()
        {
            var stream = GetType().GetTypeInfo().Assembly.GetManifestResourceStream(AboutUsFileName);
            var text = "";
            using (var reader = new StreamReader(stream))
            {
                text = reader.ReadToEnd();
            }

            return text;
        }

        public void ChangeLanguage(string languageCode)
        {
            // Unsupported codes and the language already active are ignored. The choice is not
            // written to local storage, so a new instance again starts from the stored preference.
            if (Configuration.SupportedLanguages.Contains(languageCode) && !languageCode.Equals(_currentLanguage))
            {
                var assembly = GetType().GetTypeInfo().Assembly;
                _currentResourceManager = new ResourceManager($"{ResourceFileName}-{languageCode}", assembly);
                _currentLanguage = languageCode;
            }
        }
        #endregion

        private string GetCurrentResourceFileName()
        {
            var language = DependencyService.Get<ILocalStorage>().GetData<string>("PreferredLanguage");
            if(Configuration.SupportedLanguages.Contains(language))
            {
                _currentLanguage = language;
                return $"{ResourceFileName}-{language}";
            }
            
            return GetDefaultResourceFileName();
        }

        private string GetDefaultResourceFileName()
        {
            return $"{ResourceFileName}-en";
        }
    }
}
