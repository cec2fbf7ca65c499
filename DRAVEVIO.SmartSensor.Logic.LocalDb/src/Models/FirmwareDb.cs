/*
 * Lists one firmware release per caller-supplied FirmwareID, with its sensor type, version text,
 * sensor count and state. The enum columns hold integer values.
 */
using SQLite;
using DRAVEVIO.SmartSensor.Logic.DataModels.Enums;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Models
{
    [Table("FirmwareDb")]
    public class FirmwareDb
    {
        [PrimaryKey]
        public int FirmwareID { get; set; }
        public SensorType SensorType { get; set; }
        public string FirmwareVersion { get; set; }
        public int NrOfSensors { get; set; }
        public FirmwareState FirmwareState { get; set; }
    }
}
