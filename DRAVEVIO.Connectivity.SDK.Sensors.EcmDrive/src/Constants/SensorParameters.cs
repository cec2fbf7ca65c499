/*
 * Collects size constants for ECM drive headers, nameplates and records. NameplateSize is four
 * times PartialNameplateSize, and RecordSize is twice PartialRecordSize.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.EcmDrive.Constants
{
    internal class SensorParameters
    {
        internal const int HeaderSize = 5;
        internal const int NameplateSize = 128;
        internal const int PartialNameplateSize = 32;
        internal const int NameplateHeader = 7;
        internal const int DataPostfixSize = 3;

        internal const int RecordSize = 56;
        internal const int PartialRecordSize = 28;
        internal const int RecordHeader = 11;
        internal const int RecordNumberSize = 4;

    }
}
