/*
 * Base for command errors, carrying an internal handled flag.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.Connection
{
	public class CommandErrorBase
	{
		internal bool IsHandled { get; set; }
	}
}
