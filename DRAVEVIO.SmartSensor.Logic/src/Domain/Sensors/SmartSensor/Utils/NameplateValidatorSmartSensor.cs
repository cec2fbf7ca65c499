using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;
using DRAVEVIO.SmartSensor.Logic.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.SmartSensor.Utils
{
    /// <summary>
    /// Motor nameplate validation: the shared rules, and the motor type worked out from the rated
    /// speed and line frequency.
    /// </summary>
    public class NameplateValidatorSmartSensor : NameplateValidatorBase
    {
        private const string SpeedPropertyType = "Nameplate_Speed";
        private const string LineFrequencyPropertyType = "Nameplate_LineFrequency";
        private const string MotorTypePropertyType = "ShaftRotationType";

        private readonly SensorType _sensorType;

        public NameplateValidatorSmartSensor()
            : this(SensorType.SmartSensor)
        {
        }

        protected NameplateValidatorSmartSensor(SensorType sensorType)
        {
            _sensorType = sensorType;
        }

        /// <summary>
        /// When the rated speed or the line frequency changes, and the firmware has the motor type,
        /// reports it: "Synchronous" when the rated speed in rpm is the synchronous speed
        /// 120 · f / p of an even pole count p, for example 1500 at 50 Hz, else "Induction".
        /// </summary>
        public override async Task CalculateRelevantValuesAsync(NameplateModel nameplateModel,
                                                                IEnumerable<NameplateModel> nameplates,
                                                                string fwVersion,
                                                                RelevantNameplateValueHandler valueHandler)
        {
            if (nameplateModel.PropertyType != SpeedPropertyType && nameplateModel.PropertyType != LineFrequencyPropertyType)
            {
                return;
            }

            var firmwareDetails = await FirmwareUtils.GetFirmwareDetailsAsync(_sensorType, fwVersion);
            if (!FirmwareUtils.IsAssetPropertySupported(firmwareDetails, MotorTypePropertyType))
            {
                return;
            }

            var speedText = nameplates.FirstOrDefault(n => n.PropertyType == SpeedPropertyType)?.ItemValue;
            var lineFrequencyText = nameplates.FirstOrDefault(n => n.PropertyType == LineFrequencyPropertyType)?.ItemValue;
            if (ParseUtils.TryParseDouble(speedText, out var speed) && ParseUtils.TryParseDouble(lineFrequencyText, out var lineFrequency)
                && speed > 0 && lineFrequency > 0)
            {
                var poles = 120 * lineFrequency / speed;
                var isSynchronous = Math.Abs(poles - Math.Round(poles)) < 1e-6 && Math.Round(poles) % 2 == 0;
                valueHandler?.Invoke(MotorTypePropertyType, isSynchronous ? "Synchronous" : "Induction");
            }
        }
    }
}
