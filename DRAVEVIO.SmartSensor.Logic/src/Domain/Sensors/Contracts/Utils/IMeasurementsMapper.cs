/*
 * Converts sensor-specific measurement data of type TSensorData, together with its asset, into the
 * shared MeasurementData model.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Requests;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils
{
    public interface IMeasurementsMapper<TSensorData>
    {
        MeasurementData Map(AssetExtendedResponse asset, TSensorData measurementData);       
    }
}
