/*
 * A pump-sensor nameplate validator that adds nothing to NameplateValidatorBase.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils
{
    public class NameplateValidatorPumpSensor : NameplateValidatorBase
    {
        public NameplateValidatorPumpSensor() : base()
        {
        }
    }
}
