/*
 * Chart shapes with explicit values 0 to 6; Undefined at 0 is also what an unset ChartType field
 * holds.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum ChartType
    {
        Undefined = 0,
        //assetHealth
        TripleStackChart = 1,
        //assetType
        ColumnChart = 2,
        //sensorType
        PieChart = 3,
        //dateAdded
        LineChart = 4,
        //connectionStatus
        DoubleLineChart = 5,
        //eventType
        StackChart = 6
    }
}
