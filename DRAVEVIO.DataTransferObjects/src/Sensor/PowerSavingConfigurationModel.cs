namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System.Collections.Generic;

    /// <summary>
    /// power saving configuration dto model
    /// </summary>
    public class PowerSavingConfigurationModel : BaseDTO
    {
        /// <summary>
        /// timezone for power saving schedule
        /// </summary>
        public int timeZone { get; set; }

        /// <summary>
        /// daily schedule list
        /// </summary>
        public IList<PowerSavingDailyScheduleModel> daily { get; set; }

        /// <summary>
        /// Weekly schedule list
        /// </summary>
        public IList<PowerSavingWeeklyScheduleModel> weekly { get; set; }
    }
}
