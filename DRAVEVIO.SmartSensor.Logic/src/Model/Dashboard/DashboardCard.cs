/*
 * Fixes a card's type and untyped data source at construction; the private setters are used
 * nowhere else.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model.Dashboard
{
    public class DashboardCard
    {
        public DashboardCardType Type { get; private set; }

        public object DataSource { get; private set; }

        public DashboardCard(DashboardCardType type, object dataSource)
        {
            Type = type;
            DataSource = dataSource;
        }
    }
}
