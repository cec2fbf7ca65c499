/*
 * Lists what an Edwin sensor must clear during a firmware update: the time always, and the flash
 * data when the firmware asks for it.
 */
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;
using DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Contracts.Utils;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Domain.Sensors.Edwin.Utils
{
    public class FirmwarePropertiesEdwinSensor : IFirmwareProperties
    {
        public IEnumerable<FirmwareUpdateClearFlag> GetFirmwareUpdateClearFlags(FirmwareFileResponse firmwareFile, FirmwareDetailsResponse firmwareDetails)
        {
            //Note. For Edwin Sensor we have to do always Time
            var flags = new List<FirmwareUpdateClearFlag>();
            flags.Add(FirmwareUpdateClearFlag.Time);
            // Only the presence of a ClearFlashData property matters, not its value;
            // FirmwareProperties must not be null, or this throws.
            if (firmwareDetails.FirmwareProperties.FirstOrDefault(p => p.PropertyType == FirmwarePropertyType.ClearFlashData) != null)
            {
                flags.Add(FirmwareUpdateClearFlag.FlashData);
            }

            return flags.ToArray();
        }
    }
}
