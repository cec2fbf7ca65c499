/*
 * Kinds of scan failure. The BLE scanner reports the first three from its startup checks.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.Connectivity.SDK.Core.Model
{
    public enum ScanErrorType
    {
        MissingPermission,
        ConnectionIsNotAvailable,
        ConnectionIsNotEnabled,
        Other
    }
}
