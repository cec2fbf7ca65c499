/*
 * Two-way mapping between sensor-specific data and the shared SensorConfigData model.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface ISensorConfigMapper<TSensorData>
    {
        SensorConfigData Map(TSensorData sensorConfigData);

        TSensorData Map(SensorConfigData sensorConfigData);
    }
}
