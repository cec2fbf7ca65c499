/*
 * Stages of a firmware update, from reading measurements and config through writing firmware and
 * rebooting to writing nameplate, config and time.
 */
#region


#endregion

namespace DRAVEVIO.SmartSensor.Logic.ViewModels
{
    public enum UpdateFirmwareState
    {
        ReadingMeasurements,
        ReadingSensorConfig,
        Connecting,
        WritingFlashLoader,
        WritingFirmware,
        Uploading,
        Rebooting,
        WritingNameplate,
        WritingSensorConfig,
        WritingTime,
        EraseTrendData
    }
}
