/*
 * Request form of a health interval that gives the health status as an enum.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementHealthIntervalRequestDTO : MeasurementHealthIntervalBaseDTO
    {
        public AssetHealthStatus healthStatus { get; set; }
    }
}
