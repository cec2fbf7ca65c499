/*
 * User notification request extended with a list of asset IDs.
 */
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Notification
{
    public class UserAssetNotificationRequestDTO: UserNotificationRequestDTO
    {
        public IList<int> assetIDList { get; set; }
    }
}
