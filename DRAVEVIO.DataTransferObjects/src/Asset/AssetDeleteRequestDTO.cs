/*
 * Extends the reset request with a reason number and a free-text comment, so a delete also carries
 * resetSensor and resetTimestamp.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Asset
{
    public class AssetDeleteRequestDTO : AssetResetRequestDTO
    {
        public int reasonID { get; set; }

        public string comment { get; set; }
    }
}
