/*
 * Parameterless asynchronous callback whose task completes with a bool result.
 */
using System.Threading.Tasks;

namespace DRAVEVIO.Connectivity.SDK.Sensors.Edwin.Extensions
{
    public delegate Task<bool> OnResultReceivedHandler();
}
