/*
 * Whether a change log action adds or removes.
 */
namespace DRAVEVIO.SmartSensor.Logic.Sync
{
    public enum ChangeLogAction
    {
        Add,
        Remove
    }
}
