namespace DRAVEVIO.DataTransferObjects.Sensor
{
    /// <summary>
    /// daily schedule power saving dto model
    /// </summary>
    public class PowerSavingDailyScheduleModel : BaseDTO
    {
        /// <summary>
        /// start time
        /// </summary>
        public string startTime { get; set; }

        /// <summary>
        /// duration in number of hours
        /// </summary>
        public decimal duration { get; set; }
    }
}
