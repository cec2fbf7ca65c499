/*
 * Deletion reasons numbered 1 to 5, each with a Description text; BrokenAsset, Maintenance and
 * AssetUpgrade contain a {0} composite-format placeholder that must be filled in, while
 * SensorChange and Other are fixed text.
 */
using System.ComponentModel;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    public enum DeletetionReason
    {
        [Description("Defect of the {0}")]
        BrokenAsset = 1,

        [Description("{0} maintenance replacement")]
        Maintenance = 2,

        [Description("Defect of the sensor")]
        SensorChange = 3,

        [Description("Other reason")]
        Other = 4,

        [Description("{0} upgrade")]
        AssetUpgrade = 5
    }
}
