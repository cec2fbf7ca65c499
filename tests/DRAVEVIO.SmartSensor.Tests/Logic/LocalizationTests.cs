/*
 * Builds a LocalizationManager over an in-memory ILocalStorage that holds the preferred language.
 * It then checks lookups, language changes, and that every key the resource classes expose has an
 * English text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.Localization;
using DRAVEVIO.SmartSensor.Tests.LocalDb;
using Xamarin.Forms;
using Xunit;

namespace DRAVEVIO.SmartSensor.Tests.Logic
{
    /// <summary>
    /// The app's texts through LocalizationManager, which reads the preferred language from the
    /// local storage as the app starts: English from the embedded resources, and every other
    /// supported language falling back to English key by key.
    /// </summary>
    public class LocalizationTests
    {
        [Fact]
        public void AKeyMissingFromTheLanguageFallsBackToEnglishAndTheLanguageCanBeChanged()
        {
            // Under "de", the texts checked below come back in English.
            ILocalization localization = NewLocalizationManager("de");

            Assert.Equal("Cancel", localization.GetString("Button_Cancel"));
            // The Settings row of the seed's temperature unit group.
            Assert.Equal("Temperature", localization.GetString("MeasurementUnit_4"));
            // An unknown key gives null, not the key itself.
            Assert.Null(localization.GetString("No_Such_Key"));
            // The list includes "xx": changing to it must not throw and must leave the English
            // text in place.
            foreach (var language in new[] { "sv", "xx", "en" })
            {
                localization.ChangeLanguage(language);
                Assert.Equal("Invalid subscription", localization.GetString("Text_InvalidSubscription"));
            }
            Assert.Contains("<h1>User agreement</h1>", localization.GetUserAgreementText());
        }

        [Fact]
        public void EveryKeyTheResourceClassesNameHasAnEnglishText()
        {
            // The stored preferred language is null, so GetData hands null to the constructor.
            var localization = NewLocalizationManager(null);
            var keys = typeof(LocalizationManager).Assembly.GetTypes()
                .Where(t => t.Name.StartsWith("AppResources_"))
                .SelectMany(t => t.GetProperties(BindingFlags.Static | BindingFlags.NonPublic))
                .Where(p => p.PropertyType == typeof(string))
                .Select(p => p.Name)
                .Distinct()
                .ToList();

            // Guards the reflection: if no resource class matched the name prefix, the empty key
            // list would let the next assertion pass without checking anything.
            Assert.True(keys.Count > 900);
            Assert.DoesNotContain(keys, k => localization.GetString(k) == null);
        }

        private static LocalizationManager NewLocalizationManager(string preferredLanguage)
        {
            Forms.Init();
            // Registered again before each manager is built, so the constructor reads the language
            // given here.
            DependencyService.RegisterSingleton<ILocalStorage>(new MemoryStorage { ["PreferredLanguage"] = preferredLanguage });
            return new LocalizationManager();
        }

        internal class MemoryStorage : Dictionary<string, object>, ILocalStorage
        {
            /// <summary>
            /// A missing key gives default(T); a stored value of another type throws on the cast.
            /// </summary>
            public T GetData<T>(string key) => TryGetValue(key, out var value) ? (T)value : default(T);
            public void PutData<T>(string key, T data) => this[key] = data;
        }
    }
}
