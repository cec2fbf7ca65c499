/*
 * Describes a failed scan. The error kind is fixed at construction, while the detail and
 * communication type are set later inside the SDK.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
	public class ScanError
	{
		public ScanError(ScanErrorType errorType)
		{
			ErrorType = errorType;
		}
		public ScanErrorType ErrorType { get; private set; }
		public object Detail { get; internal set; }
	    public CommunicationType CommunicationType { get; internal set; }
	}
}
