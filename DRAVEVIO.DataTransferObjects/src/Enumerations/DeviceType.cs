namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// Defines device type
    /// </summary>
    public enum DeviceType
    {
        /// <summary>
        /// Mobile is 1 and Gateway is 2, numbered implicitly.
        /// </summary>
        Undefined = 0,
        Mobile,
        Gateway
    }
}
