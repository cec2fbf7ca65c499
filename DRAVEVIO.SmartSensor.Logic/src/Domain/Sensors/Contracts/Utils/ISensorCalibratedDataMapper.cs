/*
 * Two-way mapping between sensor-specific data and the shared SensorCalibratedData model.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface ISensorCalibratedDataMapper<TSensorData>
    {
        SensorCalibratedData Map(TSensorData data);

        TSensorData Map(SensorCalibratedData data);
    }
}
