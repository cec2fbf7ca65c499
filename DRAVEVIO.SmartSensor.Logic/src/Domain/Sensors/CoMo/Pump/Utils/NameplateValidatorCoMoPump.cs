/*
 * Pump nameplate validator that adds nothing to NameplateValidatorBase.
 */
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils
{
    public class NameplateValidatorCoMoPump : NameplateValidatorBase
    {
    }
}
