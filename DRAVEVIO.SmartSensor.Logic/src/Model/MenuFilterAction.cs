/*
 * Dashboard filter choices numbered explicitly from 1, so the default value 0 matches no member.
 */
namespace DRAVEVIO.SmartSensor.Logic.Model
{
    //Menu item action
    public enum MenuFilterAction
    {        
        AllAssets = 1,        
        Favorites = 2,
        NeedsAttention = 3,
        InRange = 4,
        OldData = 5,
        FreshData = 6,
        ResponsibleFor = 7,
    }
}
