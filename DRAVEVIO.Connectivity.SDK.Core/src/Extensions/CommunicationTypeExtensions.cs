/*
 * Lets a communication type look up its configuration through the shared ConfigResolver.
 */
using DRAVEVIO.Connectivity.SDK.Core.Config;
using DRAVEVIO.Connectivity.SDK.Core.Model;

namespace DRAVEVIO.Connectivity.SDK.Core.Extensions
{
    static class CommunicationTypeExtensions
    {
        internal static CommunicationConfig GetConfig(this CommunicationType communicationType)
            => ConfigResolver.GetCommunicationConfig(communicationType);
    }
}
