/*
 * Nameplate model builder for the CoMo motor: reuses the smart sensor builder unchanged, passing
 * only localization and the CoMoMotor sensor type key.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Utils
{
    public class NameplateModelBuilderCoMoMotor : NameplateModelBuilderSmartSensor
    {
        public NameplateModelBuilderCoMoMotor(ILocalization localization)
            : base(localization, SensorTypeKey.CoMoMotor)
        {
        }
    }
}
