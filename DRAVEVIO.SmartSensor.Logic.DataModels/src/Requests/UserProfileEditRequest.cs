/*
 * Profile edit request with unit choices and a language code. The two flags are nullable, so each
 * can be left unset.
 */
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Logic.DataModels.Requests
{
    public class UserProfileEditRequest
    {
        public IList<UserMeasurementUnitRequest> UserMeasurementUnits { get; set; }

        public string SelectedLanguageCode { get; set; }

        public bool? UseReducedSizeForPictures { get; set; }

        public bool? DisableNotifications { get; set; }
    }
}
