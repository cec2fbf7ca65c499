/*
 * Class attributes that pair a communication-type or device-type id with a config type. Both
 * derive from one abstract base that holds the id and the type, and each may appear at most once
 * per class.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.Config
{
	internal abstract class RegisterAttribute : System.Attribute
	{
		/// <summary>
		/// Both values are stored as given and are only set here.
		/// </summary>
		public RegisterAttribute(string id, System.Type typeOfConfig)
		{
			Id = id;
			TypeOfConfig = typeOfConfig;
		}

		public string Id { get; private set; }
		public System.Type TypeOfConfig { get; private set; }
	}

	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false)]
	internal class RegisterCommunicationConfig : RegisterAttribute
	{
		public RegisterCommunicationConfig(string communicationTypeId, System.Type typeOfConfig)
			: base(communicationTypeId, typeOfConfig)
		{
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = false)]
	internal class RegisterDeviceConfig : RegisterAttribute
	{
		public RegisterDeviceConfig(string deviceTypeId, System.Type typeOfConfig)
			: base(deviceTypeId, typeOfConfig)
		{
		}
	}
}
