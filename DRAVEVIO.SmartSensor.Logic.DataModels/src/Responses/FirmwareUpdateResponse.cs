/*
 * Reports whether a firmware update exists, with the update's id, version and properties.
 * AssetExtendedResponse exposes one as FirmwareUpdate.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using System.Collections.Generic;

    public class FirmwareUpdateResponse
    {
        public bool UpdateAvailable { get; set; }

        public int UpdateFirmwareID { get; set; }

        public string UpdateFirmwareVersion { get; set; }

        public IList<FirmwarePropertyResponse> UpdateFirmwareProperties { get; set; }
    }
}
