/*
 * Runs the given processor tasks in order, awaiting each before starting the next; a task that
 * throws stops the rest.
 */
namespace DRAVEVIO.Connectivity.SDK.Core.Processor
{
    using System.Threading.Tasks;

    internal class ProcessorInvoker
    {
        public static async Task InvokeAsync(params ProcessorTask[] processorTasks)
        {
            foreach (var task in processorTasks)
            {
                await task.InvokeAsync();
            }
        }
    }
}
