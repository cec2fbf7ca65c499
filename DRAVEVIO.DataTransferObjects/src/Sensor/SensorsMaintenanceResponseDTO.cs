/*
 * Sensor maintenance view: a maintenance type and a list of sensor maintenance schedules.
 */
using DRAVEVIO.DataTransferObjects.Organization;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor
{
    public class SensorsMaintenanceResponseDTO : BaseDTO
    {
        public MaintenanceType maintenanceType { get; set; }
        public IList<SensorMaintenanceScheduleResponseDTO> sensorsMaintenanceSchedule { get; set; }
    }
}
