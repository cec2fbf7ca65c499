/*
 * Chart groups with explicit values 1 to 3; the value 0 has no name.
 */
namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum ChartGroup
    {
        Dashboard = 1,
        Statistics = 2,
        FAQ = 3,
    }
}
