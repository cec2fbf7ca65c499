using System;
using System.Collections.Generic;
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	/// <summary>
	/// Profile settings of the current user, including client-only preferences.
	/// </summary>
	public class UserProfileResponse
	{
		public IList<UserMeasurementUnitResponse> UserMeasurementUnits 	{ get; set; }

		public UserLanguageResponse UserLanguage 	{ get; set; }

		// when non-null, the user has a pending request to process
		public DateTime? ManagedUserRequestTimestamp { get; set; }

		// Client setting for whether to disable notifications.  Should match server preference setting
		public bool DisableNotifications					 { get; set; }

		// Client setting for using reduced file size for asset pictures.
		public bool UseReducedSizeForPictures { get; set; }
	}
}
