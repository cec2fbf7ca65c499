using DRAVEVIO.Connectivity.SDK.Sensors.SmartSensor.Processors.Errors;

namespace DRAVEVIO.Connectivity.SDK.Sensors.PumpSensor.Processors
{
    /// <summary>
    /// Error codes the pump processors report themselves.
    /// </summary>
    internal enum ProcessorCommandErrorCode
    {
        UnknownFirmwareVersion = ErrorLvdau.ReadFirmwareFail
    }
}
