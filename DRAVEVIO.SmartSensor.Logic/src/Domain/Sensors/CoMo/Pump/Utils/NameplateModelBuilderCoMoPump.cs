/*
 * Pump nameplate model builder that reuses the pump sensor base builder unchanged, passing
 * localization and the CoMoPump sensor type key.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Pump.Utils
{
    public class NameplateModelBuilderCoMoPump : NameplateModelBuilderPumpSensor
    {
        public NameplateModelBuilderCoMoPump(ILocalization localization) : base(localization,
            SensorTypeKey.CoMoPump)
        {
        }
    }
}
