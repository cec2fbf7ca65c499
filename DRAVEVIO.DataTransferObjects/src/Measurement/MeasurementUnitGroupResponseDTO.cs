/*
 * Lists the measurement units of one unit group, alongside the group's ID and name.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementUnitGroupResponseDTO: BaseDTO
    {
        public MeasurementUnitGroupDTO measurementUnitGroup { get; set; }
        public IList<MeasurementUnitResponseDTO> measurementUnits { get; set; }
    }
}
