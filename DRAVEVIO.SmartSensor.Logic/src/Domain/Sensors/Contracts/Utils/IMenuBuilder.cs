/*
 * Contract that produces the menu item models for the dashboard.
 */
using DRAVEVIO.SmartSensor.Logic.Model;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface IMenuBuilder
    {
        IEnumerable<MenuItemModel> BuildDashboardMenuItems();
    }
}
