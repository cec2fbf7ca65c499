/*
 * Notification description with flags for default enablement, for visibility and for whether it is
 * asset specific.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;

namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class NotificationResponseDTO : NotificationBaseResponseDTO
    { 
        public bool isDefaultEnabled { get; set; }
        public bool isVisible { get; set; }
        public bool isAssetSpecific { get; set; }
    }
}
