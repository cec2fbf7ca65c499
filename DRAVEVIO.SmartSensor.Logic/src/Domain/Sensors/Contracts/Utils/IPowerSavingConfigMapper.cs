/*
 * Internal two-way mapping between sensor-specific data and the shared PowerSavingConfig model.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.SensorFeatureModels;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    internal interface IPowerSavingConfigMapper<TSensorData>
    {
        PowerSavingConfig Map(TSensorData data);
        TSensorData Map(PowerSavingConfig config);
    }
}
