/*
 * Nameplate validator for the CoMo motor that keeps the smart sensor rules and only supplies the
 * CoMoSensor sensor type.
 */
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.CoMo.Motor.Utils
{
    public class NameplateValidatorCoMoMotor : NameplateValidatorSmartSensor
    {
        public NameplateValidatorCoMoMotor()
            : base(SensorType.CoMoSensor)
        {
        }
    }
}
