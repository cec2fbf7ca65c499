namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// User language response dto.
    /// </summary>
    public class UserLanguageResponseDTO : LanguageBaseDTO
    {
        /// <summary>
        /// Name of the language.
        /// </summary>
        public string languageName { get; set; }
    }
}
