/*
 * Kinds of menu entry for IMenuItemModel.Type; Header is the default value.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Model
{
    public enum MenuItemType
    {
        Header,
        Item,
        Selectable,
        Group
    }
}
