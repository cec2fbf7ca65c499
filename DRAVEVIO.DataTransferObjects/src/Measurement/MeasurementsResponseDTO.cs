/*
 * A measurement type's description, extended with its list of readings.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementsResponseDTO : MeasurementTypeDTO
    {
        public List<MeasurementValueResponseDTO> measurements { get; set; }
    }
}
