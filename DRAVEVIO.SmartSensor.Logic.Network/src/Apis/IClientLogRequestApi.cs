/*
 * Refit interface that posts a client log message string as the request body to /LogClient.
 */
using System.Threading.Tasks;
using RefitInternalGenerated;
using Refit;

namespace DRAVEVIO.SmartSensor.Logic.Network.Apis
{
    [Preserve(AllMembers = true)]
    internal interface IClientLogRequestApi
    {
        [Post("/LogClient")]
        Task LogClientError([Body] string loginMessage);
    }
}
