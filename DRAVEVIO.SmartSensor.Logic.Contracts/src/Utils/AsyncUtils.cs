using System;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Contracts.Utils
{
    /// <summary>
    /// Runs asynchronous work from code that must wait for it.
    /// </summary>
    public static class AsyncUtils
    {
        /// <summary>
        /// Runs the work on the thread pool and blocks until it ends.
        /// </summary>
        public static void RunSync(Func<Task> work)
        {
            Task.Run(work).GetAwaiter().GetResult();
        }
    }
}
