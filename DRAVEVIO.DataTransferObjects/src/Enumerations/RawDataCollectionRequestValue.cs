namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Undefined is 0, the default for a request that was never made.
    /// </summary>
    public enum RawDataCollectionRequestValue
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Pending
        /// </summary>
        Pending,
        /// <summary>
        /// Completed
        /// </summary>
        Completed,
        /// <summary>
        /// Error
        /// </summary>
        Error
    }
}
