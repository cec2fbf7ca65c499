/*
 * Keeps the login session, email address and device ID in local storage under fixed keys; only
 * setting AuthSession raises OnSessionChanged.
 */
using DRAVEVIO.SmartSensor.Logic.Contracts;
using DRAVEVIO.SmartSensor.Logic.Contracts.Platform;
using DRAVEVIO.SmartSensor.Logic.DataModels.Responses;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
	public class SessionStore : ISessionStore
	{
		private readonly ILocalStorage _localStorage;
		public SessionStore(ILocalStorage localStorage)
		{
			_localStorage = localStorage;
		}

		public LoginResponse AuthSession
		{
			get => _localStorage.GetData<LoginResponse>("AuthSession");
			set
			{
				_localStorage.PutData("AuthSession", value);
				OnSessionChanged?.Invoke(value);
			}
		}

		public string EmailAddress
		{
			// The email address is stored under the key UserName.
			get => _localStorage.GetData<string>("UserName");
			set => _localStorage.PutData("UserName", value);
		}

		public string DeviceUid
		{
			get => _localStorage.GetData<string>("DeviceUid");
			set => _localStorage.PutData("DeviceUid", value);
		}

		public void ClearSession()
		{
			// Writes null straight to storage rather than through AuthSession, so OnSessionChanged
			// is not raised.
			_localStorage.PutData<LoginResponse>("AuthSession", null);
		}

		public event SessionChangeEventHandler OnSessionChanged;
	}
}
