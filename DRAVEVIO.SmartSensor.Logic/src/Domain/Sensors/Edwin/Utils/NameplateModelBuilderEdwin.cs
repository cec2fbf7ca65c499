/*
 * Builds the list of mandatory nameplate entries for Edwin sensors. It takes the base builder's
 * list for the given firmware version, then caps the input length of the bearing nominal speed and
 * bearing part number entries. The base class is created with the Edwin sensor type key.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Constants;
using DRAVEVIO.SmartSensor.Logic.Constants;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class NameplateModelBuilderEdwin : NameplateModelBuilderBase
    {
        public NameplateModelBuilderEdwin(ILocalization localization) : base(SensorTypeKey.Edwin, localization)
        {
        }

        /// <inheritdoc />
        public override async Task<IEnumerable<NameplateModel>> BuildMandatoryParametersAsync(NameplateData nameplate, string firmwareVersion)
        {
            IEnumerable<NameplateModel> mandatoryParameters = await base.BuildMandatoryParametersAsync(nameplate, firmwareVersion);

            SetMaxInputLength(mandatoryParameters, "Bearing_NominalSpeed", InputConstraintConstants.BearingNominalSpeedMaxLenght);
            SetMaxInputLength(mandatoryParameters, "Bearing_PartNumber", InputConstraintConstants.BearingPartNumberMaxLenght);

            return mandatoryParameters;
        }
    }
}
