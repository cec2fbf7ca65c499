/*
 * Identifies a measurement unit group by numeric ID and name.
 */
namespace DRAVEVIO.DataTransferObjects.Measurement
{
    public class MeasurementUnitGroupDTO:BaseDTO
    {
        public int measurementUnitGroupID { get; set; }
        public string measurementUnitGroupName { get; set; }
    }
}
