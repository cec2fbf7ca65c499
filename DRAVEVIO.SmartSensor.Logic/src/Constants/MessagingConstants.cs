/*
 * Holds the message name used to signal a finished asset transfer.
 */
namespace DRAVEVIO.SmartSensor.Logic.Constants
{
	public class MessagingConstants
	{
		public const string TransferAssetDone = "TransferAssetDone";
	}
}
