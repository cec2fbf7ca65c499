/*
 * Converts between an Edwin nameplate and the generic NameplateData in both directions, with the
 * bearing nominal speed as the only editable property. The forward map keeps the original
 * nameplate object in SensorData. The reverse map then updates that same object instead of
 * building a new one.
 */
using DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Models;
using DRAVEVIO.SmartSensor.Logic.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Common.Helpers;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    internal class NameplateMapperEdwin : INameplateMapper<EdwinNameplate>
    {
        public NameplateData Map(EdwinNameplate nameplateData)
        {
            if (nameplateData == null)
            {
                return null;
            }

            NameplateData ret = new NameplateData();
            ret.Add(NameplateMapperHelpers.CreateProperty("Bearing_NominalSpeed", nameplateData.BearingNominalSpeed));
            ret.SensorData = nameplateData;
            return ret;
        }

        public EdwinNameplate Map(NameplateData nameplateData)
        {
            // Returns null when SensorData holds no EdwinNameplate. Unlike the forward map, this
            // one needs a non-null nameplateData.
            EdwinNameplate edwinNameplate = nameplateData.SensorData as EdwinNameplate;
            if (edwinNameplate != null)
            {
                // Both timestamps are set to the current UTC epoch seconds, read by two separate
                // calls, whenever the nameplate is mapped back.
                edwinNameplate.NameplateModificationTimestamp = (uint)DateUtils.GetUtcEpochSecondsNow();
                edwinNameplate.SensorRegistrationTimestamp = (uint)DateUtils.GetUtcEpochSecondsNow();
                edwinNameplate.BearingNominalSpeed = NameplateMapperHelpers.GetUIntValue("Bearing_NominalSpeed", nameplateData);
            }

            return edwinNameplate;
        }
    }
}
