namespace DRAVEVIO.DataTransferObjects.User
{
    using System;

    /// <summary>
    /// UTC timestamp information
    /// </summary>
    public class UTCTimeStampResponseDTO : BaseDTO
    {
        /// <summary>
        /// UTC timestamp
        /// </summary>
        public DateTime UTCTime { get; set; }
    }
}
