namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// response dto for sensor maintenance schedule
    /// </summary>
    public class SensorMaintenanceScheduleResponseDTO : BaseDTO
    {
        /// <summary>
        /// maintenance id
        /// </summary>
        public string uniqueID { get; set; }

        /// <summary>
        /// schedule start date
        /// </summary>
        public DateTime startDate { get; set; }

        /// <summary>
        /// schedule end date
        /// </summary>
        public DateTime endDate { get; set; }

        /// <summary>
        /// list of sensor identifier part of maintenance
        /// </summary>
        public IList<string> sensorIdentifiers { get; set; }
    }
}
