/*
 * Firmware summary returned to clients: sensor type, ID, sensor count, creator and updater data,
 * state with its date, deploy date, flashloader version and minimum firmware reference.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.SensorType;
using System;

namespace DRAVEVIO.DataTransferObjects.Firmware
{
    public class FirmwareResponseDTO : FirmwareBaseResponseDTO
    {
        public SensorTypeDTO sensorType { get; set; }
        public int firmwareID { get; set; }
        public int nrOfSensors { get; set; }
        public DateTime? firmwareCreatedOn { get; set; }
        public int? firmwareCreatedByUserID { get; set; }
        public string firmwareCreatedByUserName { get; set; }
        public int? firmwareUpdatedByUserID { get; set; }
        public string firmwareUpdatedByUserName { get; set; }
        public FirmwareState firmwareState { get; set; }
        public DateTime? firmwareStateDate { get; set; }
        public DateTime? deployDate { get; set; }
        public string flashLoaderVersion { get; set; }
        /// <summary>
        /// The minimum firmware is given twice, as an ID that is null when absent and as a version
        /// string.
        /// </summary>
        public int? minimumFirmwareID { get; set; }
        public string minimumFirmwareVersion { get; set; }
    }
}
