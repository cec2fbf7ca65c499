/*
 * Two-way mapping between a sensor-specific nameplate type and the shared NameplateData model.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface INameplateMapper<TSensorData>
    {
        NameplateData Map(TSensorData sensorNameplate);
        TSensorData Map(NameplateData nameplateData);
    }
}
