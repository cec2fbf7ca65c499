namespace DRAVEVIO.DataTransferObjects.User
{
    /// <summary>
    /// Language base dto.
    /// </summary>
    public abstract class LanguageBaseDTO : BaseDTO
    {
        /// <summary>
        /// Language code of the user.
        /// </summary>
        public string languageCode { get; set; }
    }
}
