/*
 * Holds shared asset constants, namely a stale-data threshold in days and firmware version
 * defaults, plus an authentication token refresh setting.
 */
namespace DRAVEVIO.SmartSensor.Logic.Constants
{
	public class AssetConstants
	{
		//indicates the old data threshold in days
		public const int OldDataDaysThreshold = 3;

		public const double MinFlipEnabledFirmware = 7.8;
		public const string DefaultFirmwareVersion = "1.0";
	    public const string DefaultAmbientFirmwareVersion = "1.2.99";

	}

	public class AuthConstants
	{
		public const long TokenRefreshTimeMinBeforeExpiration = 10;
	}
}
