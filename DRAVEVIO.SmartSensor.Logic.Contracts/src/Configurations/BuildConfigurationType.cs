/*
 * Enumerates build flavours; None comes first, so it is the default value.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts.Configurations
{
    public enum BuildConfigurationType
    {
        None,
        Development,
        Alpha,
        Beta,
        Production
    }
}
