/*
 * Names a user's language by display name and language code.
 */
namespace DRAVEVIO.SmartSensor.Logic.DataModels.Responses
{
	public class UserLanguageResponse
	{
		public string LanguageName { get; set; }
        public string LanguageCode { get; set; }  // e.g.- 'en-US'
    }
}
