/*
 * Takes no arguments and returns nothing; handlers learn only that it fired.
 */
namespace DRAVEVIO.SmartSensor.Logic.Contracts
{
    public delegate void NetworkAvailableEventHandler();
}
