/*
 * Reports missing permissions. IsOK holds when the list is null or empty, as for the shared OK
 * instance, so an empty array also counts as granted.
 */
using System.Linq;

namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
    public class PermissionsState
    {
        public static PermissionsState OK = new PermissionsState(null);

        public PermissionsState(string[] missingPermissions = null)
        {
            MissingPermissions = missingPermissions;
        }

        public bool IsOK
        {
            get { return !MissingPermissions?.Any() ?? true; }
        }

        public string[] MissingPermissions { get; private set; }
    }
}
