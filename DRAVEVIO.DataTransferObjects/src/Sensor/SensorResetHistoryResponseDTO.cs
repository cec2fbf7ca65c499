namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System;

    /// <summary>
    /// response dto for sensor reset history
    /// </summary>
    public class SensorResetHistoryResponseDTO : BaseDTO
    {
        /// <summary>
        /// user id
        /// </summary>
        public int userID { get; set; }

        /// <summary>
        /// user name
        /// </summary>
        public string userName { get; set; }

        /// <summary>
        /// reset time stamp
        /// </summary>
        public DateTime? resetTimestamp { get; set; }
    }
}
