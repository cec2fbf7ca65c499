/*
 * Builds nameplate models and nameplate data for pump sensors on top of NameplateModelBuilderBase.
 * It caps the length of the pump-model entry and makes sure the data contains a Pump_SpeedControl
 * property, set to "Variable" when absent. It always adds that property for data going to the
 * sensor, but for data going to the server only when extras are requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Helpers;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.PumpSensor.Utils
{
    public class NameplateModelBuilderPumpSensor : NameplateModelBuilderBase
    {
        /// <summary>
        /// Defaults the sensor type to Pump; the second constructor lets a caller pass another
        /// type.
        /// </summary>
        public NameplateModelBuilderPumpSensor(ILocalization localization) 
            : base(SensorTypeKey.Pump, localization)
        {
        }

        public NameplateModelBuilderPumpSensor(ILocalization localization, SensorTypeKey sensorType)
            : base(sensorType, localization)
        {
        }

        public override async Task<IEnumerable<NameplateModel>> BuildMandatoryParametersAsync(NameplateData nameplate, string firmwareVersion)
        {
            var models = await base.BuildMandatoryParametersAsync(nameplate, firmwareVersion);

            // Applies the pump-model length limit to the models the base produced.
            SetMaxInputLength(models, "PumpModel", InputConstraintConstants.PumpModelMaxLenght);

            return models;
        }

        public override NameplateData BuildUpdatedNameplateDataForSensor(NameplateData nameplate, IEnumerable<NameplateModel> nameplateModels)
        {
            var updated = base.BuildUpdatedNameplateDataForSensor(nameplate, nameplateModels);

            // Added only when missing, so an existing speed-control value from the base is kept as
            // it is.
            if (!updated.Any(p => p.AssetPropertyType == "Pump_SpeedControl"))
            {
                updated.Add(NameplateMapperHelpers.CreateProperty("Pump_SpeedControl", "Variable"));
            }

            return updated;
        }

        public override NameplateData BuildUpdatedNameplateDataForServer(IEnumerable<NameplateModel> nameplateModels, NameplateData nameplate, bool includeExtras)
        {
            var updatedNameplate = base.BuildUpdatedNameplateDataForServer(nameplateModels, nameplate, includeExtras);

            // Example: base data without Pump_SpeedControl and includeExtras false comes back
            // unchanged; with includeExtras true it gains Pump_SpeedControl = "Variable".
            if (includeExtras)
            {
                if (!updatedNameplate.Any(p => p.AssetPropertyType == "Pump_SpeedControl"))
                {
                    updatedNameplate.Add(NameplateMapperHelpers.CreateProperty("Pump_SpeedControl", "Variable"));
                }
            }

            return updatedNameplate;
        }
    }
}
