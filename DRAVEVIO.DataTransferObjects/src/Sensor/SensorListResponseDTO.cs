namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System.Collections.Generic;

    /// <summary>
    /// response dto list for Sensor
    /// </summary>
    public class SensorListResponseDTO : BaseDTO
    {
        /// <summary>
        /// list of returned sensors
        /// </summary>
        public IList<SensorResponseDTO> sensorList { get; set; }

        /// <summary>
        ///  total number of entries for query (for paging)
        /// </summary>
        public int numberOfEntries { get; set; }
    }
}
