namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    /// <summary>
    /// Interface texts of the current language, by resource key.
    /// </summary>
    public interface ILocalization
    {
        string GetString(string key);

        /// <summary>
        /// The licence agreement page (HTML) shown before first use.
        /// </summary>
        string GetUserAgreementText();

        /// <summary>
        /// Switches to the resource set of a supported language code (e.g. "de"); other codes are
        /// ignored.
        /// </summary>
        void ChangeLanguage(string languageCode);
    }
}
