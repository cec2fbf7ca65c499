/*
 * Summarizes one firmware: its id, sensor type, version text, a count of sensors and its state.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
    using Enums;

    public class FirmwareResponse
    {
        public int FirmwareID { get; set; }

        public SensorType SensorType { get; set; }

        public string FirmwareVersion { get; set; }

        public int NrOfSensors { get; set; }

        public FirmwareState FirmwareState { get; set; }
    }
}
