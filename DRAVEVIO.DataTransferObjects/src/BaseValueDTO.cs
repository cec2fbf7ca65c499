namespace DRAVEVIO.DataTransferObjects
{
    /// <summary>
    /// Base dto for value types
    /// </summary>
    public abstract class BaseValueDTO : BaseDTO
    {
        /// <summary>
        /// Key value data.
        /// </summary>
        public string value { get; set; }
    }
}
