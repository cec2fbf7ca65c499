/*
 * Turns an SDK flow event type and its payload into a string.
 */
using DRAVEVIO.Connectivity.SDK.Core.Connection.Command;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface IEventTranslator
    {
        string Translate(FlowEventType eventType, object payload);
    }
}
