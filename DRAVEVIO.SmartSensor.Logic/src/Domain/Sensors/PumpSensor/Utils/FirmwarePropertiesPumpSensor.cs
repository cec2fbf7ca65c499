/*
 * Pump-sensor firmware properties, adding nothing to the smart-sensor base class.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils
{
    public class FirmwarePropertiesPumpSensor: FirmwarePropertiesSmartSensor
    {

    }
}
