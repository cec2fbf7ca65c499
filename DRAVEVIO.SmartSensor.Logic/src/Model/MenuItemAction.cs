/*
 * Filter menu items numbered 1 to 6, matching the first six MenuFilterAction values.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model
{
    public enum MenuItemAction
    {
        ALL_ASSESTS = 1,        
        FAVORITES = 2,
        NEEDS_ATTENTION = 3,
        IN_RANGE = 4,
        OLD_DATA = 5,
        FRESH_DATA = 6,
    }
}
