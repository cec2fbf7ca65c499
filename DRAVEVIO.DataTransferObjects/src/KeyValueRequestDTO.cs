namespace DRAVEVIO.DataTransferObjects
{
    /// <summary>
    /// Key value data transfer object.
    /// </summary>
    public class KeyValueRequestDTO : BaseValueDTO
    {
        /// <summary>
        /// Key data.
        /// </summary>
        public string key { get; set; }
    }
}
