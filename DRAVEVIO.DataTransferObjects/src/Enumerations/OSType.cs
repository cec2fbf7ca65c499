namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Defines Device OS Types (Extend it as when required)
    /// </summary>
    public enum OSType
    {
        /// <summary>
        /// Starts at 1, so a default 0 is neither OS.
        /// </summary>
        Android = 1,
        IOS = 2
    }
}
