/*
 * Groups measurement series under one asset by ID and name; each series is a measurement type with
 * its readings.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class GroupMeasurementsResponseDTO : BaseDTO
    {
        public int assetID { get; set; }
        public string assetName { get; set; }
        public IList<MeasurementsResponseDTO> measurementValues { get; set; }
    }
}
