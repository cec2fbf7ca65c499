using System;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Configurations
{
    /// <summary>
    /// App-wide settings. The cloud service's address and the picture storage's connection string
    /// come from the environment variables DRAVEVIO_API_URL and DRAVEVIO_STORAGE_CONNECTION_STRING
    /// (see the README); unset, they are null.
    /// </summary>
    public static class Configuration
    {
        public static string ApiUrl => Environment.GetEnvironmentVariable("DRAVEVIO_API_URL");

        public static string StorageConnectionString => Environment.GetEnvironmentVariable("DRAVEVIO_STORAGE_CONNECTION_STRING");

        /// <summary>
        /// Language codes of the app's resource sets; SupportedLanguagesTitles holds their names at
        /// the same index.
        /// </summary>
        public static string[] SupportedLanguages { get; } = { "en", "de", "es", "fr", "pl", "pt", "sv" };

        public static string[] SupportedLanguagesTitles { get; } = { "English", "Deutsch", "Español", "Français", "Polski", "Português", "Svenska" };

        public static bool IsRequestSupportEnabled => true;

        public static HostingLocation HostLocation { get; private set; }

        public static void SetHostingLocation(HostingLocation location)
        {
            HostLocation = location;
        }
    }
}
