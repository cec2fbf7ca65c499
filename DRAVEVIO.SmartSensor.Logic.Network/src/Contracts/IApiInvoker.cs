#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;

#endregion

namespace DRAVEVIO.SmartSensor.Logic.Network.Contracts
{
    /// <summary>
    /// Runs deferred API calls, one at a time or as a queue that stops at the first failure.
    /// </summary>
    public interface IApiInvoker
    {
        Task<TOutput> InvokeAsync<TOutput>(IApiCall<TOutput> apiCall);

        Task<QueueResult> InvokeQueueAsync(Queue<IApiCall> apiCallQueue);

        void SetChangeLogListener(IChangeLogListener listener);
    }
}
