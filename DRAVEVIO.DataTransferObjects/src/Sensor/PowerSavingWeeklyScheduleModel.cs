namespace DRAVEVIO.DataTransferObjects.Sensor
{
    using System.Collections.Generic;

    /// <summary>
    /// weekly schedule power saving dto model
    /// </summary>
    public class PowerSavingWeeklyScheduleModel : BaseDTO
    {
        /// <summary>
        /// day of the week
        /// </summary>
        public int day { get; set; }

        /// <summary>
        /// daily schedule list
        /// </summary>
        public IList<PowerSavingDailyScheduleModel> schedule { get; set; }
    }
}
